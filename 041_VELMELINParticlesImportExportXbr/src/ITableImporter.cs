/*
 * Imports one table's parsed CSV data, using its table JSON, the DDS structures it maps to, the
 * structure-to-repository mapping and the module JSON namespaces.
 */
using System.Collections.Generic;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XbrlCsv.CsvModel;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Import
{
    public interface ITableImporter
    {
        void Import(CsvModel.CsvModel csvModel, TableJson tableJson,
            IEnumerable<IDdsStructure> ddsStructures,
            IReadOnlyDictionary<IDdsStructure, IDdsRepository> ddsMapping, IReadOnlyDictionary<string, string> namespaces);
    }
}

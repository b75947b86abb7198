/*
 * Contract for turning one table's JSON definition, with its DDS structures and the
 * structure-to-repository map, into a CSV model for a report; ReportBuilder picks the
 * implementation by mapping type.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XbrlCsv.CsvModel;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.Interfaces;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Export;

public interface ICsvTableMapper
{
    CsvModel.CsvModel Map(
        TableJson table,
        IReadOnlyDictionary<IDdsStructure, IDdsRepository> ddsMapping,
        IReport report,
        IEnumerable<IDdsStructure> tableDdsStructures
    );
}

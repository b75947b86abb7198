/*
 * Imports a whole XBRL-CSV report from a stream into a report, given the mapping from DDS
 * structures to their repositories.
 */
using System.Collections.Generic;
using System.IO;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Import
{
    public interface IXbrlCsvImporter
    {
        void Import(IReport report, IReadOnlyDictionary<IDdsStructure, IDdsRepository> ddsReportMapping, Stream inputStream);
    }
}

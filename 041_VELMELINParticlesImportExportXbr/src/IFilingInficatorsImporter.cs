/*
 * Imports filing indicators from a parsed CSV model into a report; XbrlCsvImporter passes the
 * tables of the DDS structures in its mapping.
 */
using System.Collections.Generic;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XbrlCsv.CsvModel;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Import
{
    public interface IFilingInficatorsImporter
    {
        void ImportFilingIndicators(CsvModel.CsvModel filingIndicatorsModel, IReport report, IEnumerable<ITable> tables);
    }
}

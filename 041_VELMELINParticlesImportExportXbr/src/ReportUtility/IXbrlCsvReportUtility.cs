/*
 * Reads report-level facts (entity identifier and scheme, module, currency and date) from one
 * report file; disposing XbrlCsvReportUtility closes its archive.
 */
using System;
using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Model.Reporting;
using VELMELIN.DPM.DTO.Repository;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Import.ReportUtility
{
    public interface IXbrlCsvReportUtility : IDisposable
    {
        (string Identifier, string Scheme) GetEntityIdentifier();
        IModule GetModule();
        ICurrency GetReportCurrency();
        DateTime GetReportDate();
    }


}

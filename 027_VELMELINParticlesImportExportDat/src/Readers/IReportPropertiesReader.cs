/*
 * Declares readers for the report-level properties: identifier, identifier schema, module,
 * currency and period, each returned wrapped in a Result.
 */
using VELMELIN.DPM.DTO.Model.Reporting;
using VELMELIN.DPM.DTO.Repository;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import.Readers
{
    public interface IReportPropertiesReader
    {
        Result<string> GetIdentifier();
        Result<string> GetIdentifierSchema();
        Result<IModule> GetModule();
        Result<ICurrency> GetCurrency();
        Result<DateTime> GetPeriod();
    }
}

/*
 * Contract for reading a report's currency, identifier, identifier schema, module and period, each
 * returned wrapped in a Result.
 */
using VELMELIN.RTK.DPM.DTO.Model;
using System;
using VELMELIN.Particles.ImportExport.DatapointList.Import.Readers;

namespace VELMELIN.RTK.ImportExport.DatapointList.Import.Readers
{
    public interface IReportPropertiesReader
    {
        Result<string> GetCurrency();

        Result<string> GetIdentifier();

        Result<string> GetIdentifierSchema();

        Result<IModule> GetModule();

        Result<DateTime> GetPeriod();
    }
}

/*
 * Creates SQLite report models by passing arguments straight to the Report constructors. The
 * import service calls the full overload with an instance ID of -1 and the properties read from
 * the file.
 */
using System;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.ReportRepository.SQLite.Models;

namespace VELMELIN.Particles.WebAPI.Services.DplImportService
{
    public class ReportProvider : IReportProvider
    {
        public IReport GetReport(int instanceID)
        {
            return new Report(instanceID);
        }

        public IReport GetReport(int instanceID, IModule module, string name, string scheme, string identifier, DateTime date, string currency)
        {
            return new Report(instanceID, module, name, scheme, identifier, date, currency);
        }
    }
}

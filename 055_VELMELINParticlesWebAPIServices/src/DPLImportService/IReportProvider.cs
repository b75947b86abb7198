/*
 * Creates report objects either from an instance ID alone or from an instance ID together with
 * full report properties.
 */
using System;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.Particles.WebAPI.Services.DplImportService
{
    public interface IReportProvider
    {
        IReport GetReport(int instanceID);
        IReport GetReport(int instanceID, IModule module, string name, string scheme, string identifier, DateTime date, string currency);
    }
}

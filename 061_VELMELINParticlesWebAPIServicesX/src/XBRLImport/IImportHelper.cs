/*
 * Contract for importing an XBRL instance file into a report using a supplied Autofac scope.
 */
using Autofac;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.Particles.WebAPI.Services.XbrlImportService.XBRLImport
{
    public interface IImportHelper
    {
        IReport Import(string instanceFile, ILifetimeScope lifeTimeScope);
    }
}

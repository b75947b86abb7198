/*
 * Defines a single factory step that builds an Autofac container wired for one database and
 * report; the export service disposes it after use.
 */
using Autofac;
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.Particles.WebAPI.Services.XbrlExportService
{
    public interface IExporterConfiguration
    {
        IContainer GetContainer(IDatabase database, IReport report);
    }
}

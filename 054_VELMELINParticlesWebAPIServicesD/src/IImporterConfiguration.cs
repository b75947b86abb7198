/*
 * Supplies a dependency container bound to a database; callers dispose it.
 */
using Autofac;
using VELMELIN.DAL.Connector;

namespace VELMELIN.Particles.WebAPI.Services.DPLExcelExportService
{
    public interface IImporterConfiguration
    {
        IContainer GetContainer(IDatabase database);
    }
}

/*
 * Contract for building a dependency container around an already open database.
 */
using Autofac;
using VELMELIN.DAL.Connector;

namespace VELMELIN.Particles.WebAPI.Services.DPLExcelImportService
{
    public interface IImporterConfiguration
    {
        IContainer GetContainer(IDatabase database);
    }
}

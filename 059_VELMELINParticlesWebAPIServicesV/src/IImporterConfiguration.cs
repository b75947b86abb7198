/*
 * Contract for building an Autofac container around a given database.
 */
using Autofac;
using VELMELIN.DAL.Connector;

namespace VELMELIN.Particles.WebAPI.Services.VisualExcelImportService
{
    public interface IImporterConfiguration
    {
        IContainer GetContainer(IDatabase database);
    }
}

/*
 * Contract for building an Autofac container that is bound to one database and a default currency.
 */
using Autofac;
using VELMELIN.DAL.Connector;

namespace VELMELIN.Particles.WebAPI.Services.XbrlImportService.XBRLImport
{
    public interface IImporterConfiguration
    {
        IContainer GetContainer(IDatabase database, string defaultCurrency);
    }
}

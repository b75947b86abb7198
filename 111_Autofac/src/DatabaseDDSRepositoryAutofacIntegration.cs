/*
 * Registers DatabaseDDSRepositoryFabric as the IDDSRepositoryFabric implementation, with Autofac's
 * default lifetime of one new instance per resolve.
 */
using Autofac;
using VELMELIN.RTK.DDS.Repository.Fabric;
using VELMELIN.RTK.DDS.Repository.Implementation.Database;

namespace Autofac
{
    public static class DatabaseDDSRepositoryAutofacIntegration
    {
        public static ContainerBuilder AddDatabaseDDSRepositoryIntegration(this ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<DatabaseDDSRepositoryFabric>().As<IDDSRepositoryFabric>();
            // Returning the same builder lets registrations be chained.
            return containerBuilder;
        }
    }
}

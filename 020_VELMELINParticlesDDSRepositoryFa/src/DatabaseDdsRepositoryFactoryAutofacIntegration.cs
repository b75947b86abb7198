/*
 * Registers a data converter, a database names helper given a column count, and a database
 * repository factory in an Autofac container, each under its interface.
 */
using Autofac;
using VELMELIN.Particles.DDS.Repository.Database;
using VELMELIN.Particles.DDS.Repository.Factory;

namespace VELMELIN.Particles.DDS.Repository.Factory.Database.Autofac
{
    public static class DatabaseDdsRepositoryFactoryAutofacIntegration
    {
        public const int COLUMNS_PER_TABLE = 50;
        public static ContainerBuilder AddDatabaseDdsRepositoryFactoryIntegration(this ContainerBuilder containerBuilder, int columnsPerTable = COLUMNS_PER_TABLE)
        {
            containerBuilder.RegisterType<DataConverter>()
                .As<IDataConverter>();
            // Autofac matches this value to the constructor parameter named "columnsPerTable", so
            // renaming that parameter breaks the binding.
            containerBuilder.RegisterType<DatabaseNamesHelper>()
                .WithParameter("columnsPerTable", columnsPerTable)
                .As<IDatabaseNamesHelper>();
            containerBuilder.RegisterType<DatabaseDdsRepositoryFactory>()
                .As<IDdsRepositoryFactory>();
            return containerBuilder;
        }
    }
}

/*
 * Extension method that registers a database type provider and a supplied connection instance in
 * an Autofac container builder, then returns the builder for chaining.
 */
using System.Data;
using System.Data.Common;
using global::Autofac;

namespace VELMELIN.DatabaseConnection.Autofac;

public static class DatabaseConnectionAutofacIntegration
{
    public static ContainerBuilder AddDatabaseIntegration(this ContainerBuilder containerBuilder, IDbConnection databaseConnection, DatabaseType databaseType,
        bool isDatabaseExternallyOwned = false)
    {
        containerBuilder.RegisterInstance(new DatabaseTypeProvider(databaseType)).As<IDatabaseTypeProvider>().SingleInstance();
        // With ExternallyOwned, Autofac leaves disposing the connection to the caller; otherwise
        // the container disposes it along with itself.
        var builder = isDatabaseExternallyOwned
            ? containerBuilder.RegisterInstance(databaseConnection).As<IDbConnection>().ExternallyOwned()
            : containerBuilder.RegisterInstance(databaseConnection).As<IDbConnection>();
        // The DbConnection service is added only when the instance derives from DbConnection.
        if (databaseConnection is DbConnection) builder.As<DbConnection>();
        // Need to register both interfaces as we might get one of them by dependency injection

        return containerBuilder;
    }
}

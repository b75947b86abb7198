/*
 * Registers SqlKata services on an Autofac builder: a Compiler picked from the configured database
 * type, and a QueryFactory, each shared as one instance. It returns the same builder so calls can
 * chain.
 */
using System;
using Autofac;
using VELMELIN.DatabaseConnection;
using SqlKata.Compilers;
using SqlKata.Execution;

namespace VELMELIN.DatabaseConnection.SQLKataAutofac;

public static class SqlKataAutofacIntegration
{
    public static ContainerBuilder AddSqlKataIntegration(this ContainerBuilder containerBuilder)
    {
        containerBuilder.Register(c =>
                {
                    var databaseTypeProvider = c.Resolve<IDatabaseTypeProvider>();
                    // Only SQLite maps to a compiler. Any other type throws when Compiler is first
                    // resolved, not when it is registered.
                    if (databaseTypeProvider.DatabaseType == DatabaseType.SQLite)
                    {
                        return new SqliteCompiler();
                    }
                    throw new NotImplementedException($"Database type {databaseTypeProvider.DatabaseType} is not supported.");
                })
            .As<Compiler>()
            .SingleInstance();

        // Autofac builds QueryFactory through a constructor whose parameters it can resolve, which
        // can include the Compiler registered above.
        containerBuilder.RegisterType<QueryFactory>()
            .As<QueryFactory>()
            .SingleInstance();

        return containerBuilder;
    }
}

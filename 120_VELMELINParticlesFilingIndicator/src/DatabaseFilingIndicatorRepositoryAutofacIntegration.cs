/*
 * Registers the database filing indicator repository with an Autofac container builder, so
 * requests for IFilingIndicatorRepository resolve to it.
 */
using Autofac;

namespace VELMELIN.Particles.FilingIndicatorRepository.Database.Autofac
{
    public static class DatabaseFilingIndicatorRepositoryAutofacIntegration
    {
        public static ContainerBuilder AddDatabaseFilingIndicatorIntegration(this ContainerBuilder containerBuilder)
        {
            containerBuilder
                .RegisterType<DatabaseFilingIndicatorRepository>()
                .As<IFilingIndicatorRepository>()
                .InstancePerDependency();

            // Returning the same builder allows chained registrations.
            return containerBuilder;
        }
    }
}

/*
 * Wires the database report repository into an Autofac container as the IReportRepository
 * implementation.
 */
namespace VELMELIN.Particles.ReportRepository.Database.Autofac;

using global::Autofac;
using VELMELIN.Particles.ReportRepository;

public static class DatabaseReportRepositoryAutofacIntegration
{
    public static ContainerBuilder AddDatabaseReportRepositoryIntegration(this ContainerBuilder containerBuilder)
    {
    // Each lifetime scope gets one shared instance.
    containerBuilder.RegisterType<DatabaseReportRepository>()
            .As<IReportRepository>().InstancePerLifetimeScope();
        // Returned so further registrations can be chained.
        return containerBuilder;
    }
}

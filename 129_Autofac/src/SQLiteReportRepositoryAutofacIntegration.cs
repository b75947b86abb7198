using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.ReportRepository.SQLite.ReportRepository;

namespace Autofac
{
    /// <summary>
    /// Integracja biblioteki VELMELIN.RTK.ReportRepository.SQLite z Autofac umożliwiająca użycie biblioteki w kontenerze.
    /// </summary>
    public static class SQLiteReportRepositoryAutofacIntegration
    {
        /// <summary>
        /// Dodaje integrację biblioteki VELMELIN.RTK.ReportRepository.SQLite z Autofac.
        /// </summary>
        /// <param name="containerBuilder">ContainerBuilder Autofac.</param>
        /// <returns>Zaktualizowany ContainerBuilder Autofac.</returns>
        public static ContainerBuilder AddSQLiteReportRepositoryIntegration(this ContainerBuilder containerBuilder)
        {
            // No lifetime is set, so Autofac's default applies: every resolve of IReportRepository
            // creates a new SQLiteReportRepository. Registering another IReportRepository later
            // makes that one the default.
            containerBuilder.RegisterType<SQLiteReportRepository>().As<IReportRepository>();
            // Returning the builder allows chaining further registrations.
            return containerBuilder;
        }
    }
}

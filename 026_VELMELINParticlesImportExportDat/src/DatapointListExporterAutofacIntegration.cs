/*
 * Registers the datapoint list export components with an Autofac container builder, mapping each
 * concrete printer, helper and exporter class to its interface so they can be resolved through
 * that interface.
 */
using Autofac;
using VELMELIN.Particles.ImportExport.DatapointList.Export.ExportHelpers;

namespace VELMELIN.Particles.ImportExport.DatapointList.Export.Autofac
{
    public static class DatapointListExporterAutofacIntegration
    {
        public static ContainerBuilder AddDatapointListExporterIntegration(
            this ContainerBuilder containerBuilder)
        {
            // No lifetime is set on these registrations, so Autofac's default applies and every
            // resolve creates a new instance.
            containerBuilder
                .RegisterType<ReportPropertiesPrinter>()
                .As<IReportPropertiesPrinter>();

            containerBuilder
                .RegisterType<CommonColumnsPrinter>()
                .As<ICommonColumnsPrinter>();

            containerBuilder
                .RegisterType<HeadersPrinter>()
                .As<IHeadersPrinter>();

            containerBuilder
                .RegisterType<RowIndexProvider>()
                .As<IRowIndexProvider>();

            containerBuilder
                .RegisterType<DatapointListPrinter>()
                .As<IDatapointListPrinter>();

            containerBuilder
                .RegisterType<ExcelHelper>()
                .As<IExcelHelper>();

            containerBuilder
                .RegisterType<DatapointListExporter>()
                .As<IDatapointListExporter>();

            // Returning the same builder lets callers chain further registrations after this one.
            return containerBuilder;
        }
    }
}

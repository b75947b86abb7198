/*
 * Registers the datapoint list export pipeline with an Autofac container. Eleven helper and
 * printer classes are exposed only through their interfaces, and DatapointListExporter is exposed
 * as IExporter, so the container supplies the exporter's dependencies when it resolves it.
 */
using Autofac;
using VELMELIN.RTK.ImportExport.DatapointList.Export.ExportHelpers;
using VELMELIN.RTK.ImportExport.DatapointList.Export.ModelHelpers;
using VELMELIN.RTK.ImportExport.Export;



namespace VELMELIN.RTK.ImportExport.DatapointList.Export.Autofac
{
    public static class DatapointListExporterAutofacIntegration
    {
        /// <summary>
        /// No lifetime is set, so Autofac's default applies and each resolution creates a new
        /// instance. The order of these calls does not matter, because dependencies are looked up
        /// only at resolve time.
        /// </summary>
        public static ContainerBuilder AddDatapointListExporterIntegration(
            this ContainerBuilder containerBuilder
            )
        {
            containerBuilder
                .RegisterType<ReportPropertiesPrinter>()
                .As<IReportPropertiesPrinter>();

            containerBuilder
                .RegisterType<DimensionHelper>()
                .As<IDimensionHelper>();

            containerBuilder
                .RegisterType<MemberHelper>()
                .As<IMemberHelper>();

            containerBuilder
                .RegisterType<ValueConverter>()
                .As<IValueConverter>();

            containerBuilder
                .RegisterType<CommonColumnsPrinter>()
                .As<ICommonColumnsPrinter>();

            containerBuilder
                .RegisterType<HeadersPrinter>()
                .As<IHeadersPrinter>();

            containerBuilder
                .RegisterType<CurrencyHelper>()
                .As<ICurrencyHelper>();

            containerBuilder
                .RegisterType<CurrencyResolver>()
                .As<ICurrencyResolver>();

            containerBuilder
                .RegisterType<RowIndexProvider>()
                .As<IRowIndexProvider>();

            containerBuilder
                .RegisterType<DatapointListPrinter>()
                .As<IDatapointListPrinter>();

            containerBuilder
                .RegisterType<ExcelHelper>()
                .As<IExcelHelper>();

            // If other exporters also register IExporter, a plain IExporter resolve returns the
            // last registration, while IEnumerable<IExporter> returns all of them.
            containerBuilder
                .RegisterType<DatapointListExporter>()
                .As<IExporter>();


            // Returning the builder lets callers chain further registrations.
            return containerBuilder;
        }
    }
}

/*
 * Registers the import helpers, readers, the loader and the importer with an Autofac container
 * builder, each mapped to one interface. It is called once while building the container, and it
 * returns the same builder so that further registrations can be chained.
 */
using Autofac;
using VELMELIN.RTK.ImportExport.Import;
using VELMELIN.RTK.ImportExport.DatapointList.Import.ExcelHelpers;
using VELMELIN.RTK.ImportExport.DatapointList.Import.ModelHelpers;
using VELMELIN.RTK.ImportExport.DatapointList.Import.Readers;
using System.Collections.Generic;
using VELMELIN.RTK.ImportExport.DatapointList.Import.Readers.Helpers;

namespace VELMELIN.RTK.ImportExport.DatapointList.Import.Autofac
{
    public static class DatapointListImporterAutofacIntegration
    {
        public static ContainerBuilder AddDatapointListImporterIntegration(this ContainerBuilder containerBuilder)
        {
            // Any component that resolves IEqualityComparer<byte[]> from this container gets this
            // comparer. None of these registrations sets a lifetime, so Autofac's default creates
            // a new instance for each dependency.
            containerBuilder.RegisterType<ByteArrayEqualityComparer>().As<IEqualityComparer<byte[]>>();
            containerBuilder.RegisterType<ContextUniqnesHelper>().As<IContextUniqnesHelper>();
            containerBuilder.RegisterType<CurrencyHelper>().As<ICurrencyHelper>();
            containerBuilder.RegisterType<MemberHelper>().As<IMemberHelper>();
            containerBuilder.RegisterType<DimensionHelper>().As<IDimensionHelper>();
            containerBuilder.RegisterType<DDSColumnResolver>().As<IDDSColumnResolver>();
            containerBuilder.RegisterType<DDSLoader>().As<IDDSLoader>();
            containerBuilder.RegisterType<RowGroupingHelper>().As<IRowGroupingHelper>();
            containerBuilder.RegisterType<DatapointReader>().As<IDatapointReader>();
            containerBuilder.RegisterType<WorkbookHelper>().As<IWorkbookHelper>();
            // The importer is exposed only as IImporter. When it is resolved, constructor
            // parameters of the interface types above are filled from these registrations.
            containerBuilder.RegisterType<DatapointListImporter>().As<IImporter>();
            return containerBuilder;

        }

    }
}

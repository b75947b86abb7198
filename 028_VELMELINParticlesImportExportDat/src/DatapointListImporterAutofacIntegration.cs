/*
 * Registers the datapoint-list import components with an Autofac container builder, so that each
 * interface resolves to one concrete class. Nothing is resolved here, so callers must invoke this
 * before Build.
 */
namespace VELMELIN.Particles.ImportExport.DatapointList.Import.Autofac;

using System.Collections.Generic;
using VELMELIN.Particles.ImportExport.DatapointList.Import.ExcelHelpers;
using VELMELIN.Particles.ImportExport.DatapointList.Import.ModelHelpers;
using VELMELIN.Particles.ImportExport.DatapointList.Import.Readers;
using VELMELIN.Particles.ImportExport.DatapointList.Import.Readers.Helpers;
using global::Autofac;

public static class DatapointListImporterAutofacIntegration
{
    /// <summary>
    /// Every registration keeps Autofac's default lifetime, so each resolution creates a new
    /// instance. Because only As is used, the concrete classes cannot be resolved by their own
    /// type.
    /// </summary>
    public static ContainerBuilder AddDatapointListImporterIntegration(this ContainerBuilder containerBuilder)
    {
        containerBuilder.RegisterType<WorkbookHelper>().As<IWorkbookHelper>();
        containerBuilder.RegisterType<DatapointReader>().As<IDatapointReader>();
        containerBuilder.RegisterType<RowGroupingHelper>().As<IRowGroupingHelper>();
        containerBuilder.RegisterType<DdsColumnResolver>().As<IDdsColumnResolver>();
        containerBuilder.RegisterType<DimensionResolver>().As<IDimensionResolver>();
        containerBuilder.RegisterType<CurrencyResolver>().As<ICurrencyResolver>();
        containerBuilder.RegisterType<MemberResolver>().As<IMemberResolver>();
        containerBuilder.RegisterType<HierarchyNodeResolver>().As<IHierarchyNodeResolver>();

        containerBuilder.RegisterType<DdsLoader>().As<IDdsLoader>();

        containerBuilder.RegisterType<ContextUniqnesHelper>().As<IContextUniqnesHelper>();
        // Any component that asks for IEqualityComparer<byte[]> receives this comparer.
        containerBuilder.RegisterType<ByteArrayEqualityComparer>().As<IEqualityComparer<byte[]>>();
        containerBuilder.RegisterType<DataCommitHelper>().As<IDataCommitHelper>();
        containerBuilder.RegisterType<DatapointListImporter>().As<IDatapointListImporter>();
        // Returning the same builder lets callers chain further registrations.
        return containerBuilder;
    }
}

/*
 * Registers the XBRL-CSV export services with an Autofac container builder. The helpers, factories
 * and resolvers listed first are added only when no earlier registration for their service exists,
 * so a caller can supply its own. The remaining types are always added under every interface they
 * implement. Each type is either shared for the whole container or created once per lifetime
 * scope.
 */
using Autofac;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.EbaStructure;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.Interfaces;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Export.Autofac;

public static class XbrlCsvExportAutofacExtension
{
    /// <summary>
    /// Returns the same builder it was given, so calls can be chained.
    /// </summary>
    public static ContainerBuilder AddXbrlCsvExport(this ContainerBuilder containerBuilder)
    {
        // IfNotRegistered skips this registration when the service already has an earlier one, so
        // a caller's own registration is kept.
        containerBuilder.RegisterType<QNameMappingHelper>().As<IQNameMappingHelper>().IfNotRegistered(typeof(IQNameMappingHelper))
            .InstancePerLifetimeScope();
        containerBuilder.RegisterType<DatapointsMapperFactory>().As<IFactory<IDatapointsMapper>>()
            .IfNotRegistered(typeof(IFactory<IDatapointsMapper>)).InstancePerLifetimeScope();
        containerBuilder.RegisterType<TableJsonDeserializerFactory>().As<IFactory<ITableJsonDeserializer>>()
            .IfNotRegistered(typeof(IFactory<ITableJsonDeserializer>)).InstancePerLifetimeScope();
        // SingleInstance gives one shared object for the container, so any scoped service it takes
        // stays held for the container's life.
        containerBuilder.RegisterType<EbaReportStructureHelperFactory>().As<IEbaReportStructureHelperFactory>().IfNotRegistered(typeof(IEbaReportStructureHelperFactory)).SingleInstance();
        containerBuilder.RegisterType<TableDdsMapperFactory>().As<IFactory<ITableDdsMapper>>().IfNotRegistered(typeof(IFactory<ITableDdsMapper>)).SingleInstance();
        containerBuilder.RegisterType<TableMappingTypeResolver>().As<ITableMappingTypeResolver>().IfNotRegistered(typeof(ITableMappingTypeResolver)).SingleInstance();

        // These have no IfNotRegistered guard, so calling this method twice registers each type
        // again.
        containerBuilder.RegisterType<CsvTableMapperFactory>().AsImplementedInterfaces().InstancePerLifetimeScope();
        containerBuilder.RegisterType<CsvWriter>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<EbaParametersMapper>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<FilingIndicatorsMapper>().AsImplementedInterfaces().InstancePerLifetimeScope();
        containerBuilder.RegisterType<ReportMapper>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<ReportBuilder>().AsImplementedInterfaces().InstancePerLifetimeScope();
        containerBuilder.RegisterType<DecimalParametersResolver>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<UsedJsonDecimalsHelper>().AsImplementedInterfaces().SingleInstance();
        return containerBuilder;
    }
}

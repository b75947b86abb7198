/*
 * Registers the XBRL CSV import components with an Autofac container builder, in two sets: the
 * full import pipeline, and a smaller set for the report utility. Most registrations use
 * IfNotRegistered, so a service that is already registered earlier keeps its existing
 * implementation. It also means the services both sets share (EBA structure helper factory, CSV
 * reader, CSV model converter, QName mapping helper) are not registered twice when both methods
 * are called. Each method returns the same builder, so calls can be chained.
 */
using Autofac;
using VELMELIN.Particles.ImportExport.XbrlCsv.Import.ReportUtility;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.EbaStructure;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.Interfaces;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Import.Autofac;
public static class XbrlCsvImportAutofacExtension
{

	/// <summary>
	/// Registers the full import pipeline, from CSV reading and table mapping up to the importer.
	/// </summary>
	public static ContainerBuilder AddXbrlCsvImport(this ContainerBuilder containerBuilder)
	{
		containerBuilder.RegisterType<TableJsonDeserializerFactory>()
			.As<IFactory<ITableJsonDeserializer>>()
			.IfNotRegistered(typeof(IFactory<ITableJsonDeserializer>))
			.InstancePerLifetimeScope();
		containerBuilder.RegisterType<QNameMappingHelper>()
			.As<IQNameMappingHelper>()
			.IfNotRegistered(typeof(IQNameMappingHelper))
			.InstancePerLifetimeScope();
		containerBuilder.RegisterType<DatapointsMapperFactory>()
			.As<IFactory<IDatapointsMapper>>()
			.IfNotRegistered(typeof(IFactory<IDatapointsMapper>))
			.InstancePerLifetimeScope();

		// These three are single instances shared by the whole container, unlike the
		// per-lifetime-scope services above, which get one instance per scope.
		containerBuilder.RegisterType<EbaReportStructureHelperFactory>()
			.As<IEbaReportStructureHelperFactory>()
			.IfNotRegistered(typeof(IEbaReportStructureHelperFactory))
			.SingleInstance();
		containerBuilder.RegisterType<TableMappingTypeResolver>()
			.As<ITableMappingTypeResolver>()
			.IfNotRegistered(typeof(ITableMappingTypeResolver))
			.SingleInstance();
		containerBuilder.RegisterType<TableDdsMapperFactory>()
			.As<IFactory<ITableDdsMapper>>()
			.IfNotRegistered(typeof(IFactory<ITableDdsMapper>))
			.SingleInstance();

		containerBuilder.RegisterType<CsvReader>()
			.As<ICsvReader>()
			.IfNotRegistered(typeof(ICsvReader))
			.InstancePerLifetimeScope();
		containerBuilder.RegisterType<CsvModelConverter>()
			.As<ICsvModelConverter>()
			.IfNotRegistered(typeof(ICsvModelConverter))
			.SingleInstance();

		// These four have no IfNotRegistered guard and are exposed under every interface their
		// types implement, so each call adds them again.
		containerBuilder.RegisterType<DdsColumnValueHelper>()
			.AsImplementedInterfaces()
			.InstancePerLifetimeScope();
		containerBuilder.RegisterType<FilingInficatorsImporter>()
			.AsImplementedInterfaces()
			.InstancePerLifetimeScope();
		containerBuilder.RegisterType<TableImporterFactory>()
			.AsImplementedInterfaces()
			.InstancePerLifetimeScope();
		containerBuilder.RegisterType<XbrlCsvImporter>()
			.AsImplementedInterfaces()
			.InstancePerLifetimeScope();
		return containerBuilder;
	}


	/// <summary>
	/// Lifetimes here match those in AddXbrlCsvImport, so the shared services get the same lifetime
	/// whichever method runs first.
	/// </summary>
	public static ContainerBuilder AddXbrlCsvImportReportUtility(this ContainerBuilder containerBuilder)
	{
		containerBuilder.RegisterType<XbrlCsvReportUtilityFactory>()
			.As<IXbrlCsvReportUtilityFactory>()
			.IfNotRegistered(typeof(IXbrlCsvReportUtilityFactory))
			.InstancePerLifetimeScope();
		containerBuilder.RegisterType<EbaReportStructureHelperFactory>()
			.As<IEbaReportStructureHelperFactory>()
			.IfNotRegistered(typeof(IEbaReportStructureHelperFactory))
			.SingleInstance();
		containerBuilder.RegisterType<CsvReader>()
			.As<ICsvReader>()
			.IfNotRegistered(typeof(ICsvReader))
			.InstancePerLifetimeScope();
		containerBuilder.RegisterType<CsvModelConverter>()
			.As<ICsvModelConverter>()
			.IfNotRegistered(typeof(ICsvModelConverter))
			.SingleInstance();
		containerBuilder.RegisterType<QNameMappingHelper>()
			.As<IQNameMappingHelper>()
			.IfNotRegistered(typeof(IQNameMappingHelper))
			.InstancePerLifetimeScope();
		return containerBuilder;
	}
}

/*
 * Registers the visual Excel export services with an Autofac container builder so that each one
 * resolves through the interfaces it implements. The single extension method adds fourteen
 * registrations and hands the same builder back, so callers can chain more registrations before
 * building the container.
 */
using Autofac;
using VELMELIN.Particles.ImportExport.VisualExcel.Export.Exporters;
using VELMELIN.Particles.ImportExport.VisualExcel.Export.Helpers;
using VELMELIN.Particles.ImportExport.VisualExcel.Helpers;
using VELMELIN.Particles.ImportExport.VisualExcel.Mapping;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export.Autofac;

public static class VisualExcelExporterAutofacExtension
{
	public static ContainerBuilder AddVisualExcelExport(this ContainerBuilder containerBuilder)
	{
		// AsImplementedInterfaces exposes each type only through its interfaces, so resolving a
		// concrete class directly fails. Without an explicit lifetime, Autofac creates a new
		// instance per dependency.
		containerBuilder.RegisterType<VisualExcelTemplateResolver>().AsImplementedInterfaces();
		containerBuilder.RegisterType<VisualExcelExporter>().AsImplementedInterfaces();
		containerBuilder.RegisterType<ContextExtractor>().AsImplementedInterfaces();
		containerBuilder.RegisterType<DDSHelper>().AsImplementedInterfaces();
		containerBuilder.RegisterType<TableOfContentBuilder>().AsImplementedInterfaces();
		containerBuilder.RegisterType<SheetMultiplier>().AsImplementedInterfaces();
		containerBuilder.RegisterType<RowColumnMultiplier>().AsImplementedInterfaces();
		containerBuilder.RegisterType<PerSheetExporter>().AsImplementedInterfaces();
		containerBuilder.RegisterType<MappingExtractor>().AsImplementedInterfaces();
		containerBuilder.RegisterType<ExcelHelper>().AsImplementedInterfaces();
		containerBuilder.RegisterType<DTOHelper>().AsImplementedInterfaces();
		containerBuilder.RegisterType<SingleOrientationContextExtractor>().AsImplementedInterfaces();
		containerBuilder.RegisterType<ManyOrientationContextExtractor>().AsImplementedInterfaces();
		containerBuilder.RegisterType<RowColumnMultiplierHelper>().AsImplementedInterfaces();
		// Returning the builder allows fluent chaining.
		return containerBuilder;
	}
}

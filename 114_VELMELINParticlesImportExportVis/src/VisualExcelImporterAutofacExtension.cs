/*
 * Registers the Excel import services with an Autofac builder, each exposed only through its
 * implemented interfaces, plus one shared MD5 instance. It returns the same builder so
 * registrations can be chained.
 */
using Autofac;
using VELMELIN.Particles.ImportExport.VisualExcel.Helpers;
using VELMELIN.Particles.ImportExport.VisualExcel.Import.Helpers;
using VELMELIN.Particles.ImportExport.VisualExcel.Mapping;
using System.Security.Cryptography;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Import.Autofac
{
    public static class VisualExcelImporterAutofacExtension
    {
        public static ContainerBuilder AddVisualExcelImport(this ContainerBuilder containerBuilder)
        {
            // Without an explicit lifetime, Autofac creates a new instance of these types for each
            // dependency that requests one.
            containerBuilder.RegisterType<VisualExcelImporter>().AsImplementedInterfaces();
            containerBuilder.RegisterType<VisualExcelHelper>().AsImplementedInterfaces();
            containerBuilder.RegisterType<ValuesConverter>().AsImplementedInterfaces();
            containerBuilder.RegisterType<TableImporter>().AsImplementedInterfaces();
            containerBuilder.RegisterType<MappingExtractor>().AsImplementedInterfaces();

            containerBuilder.RegisterType<DTOHelper>().AsImplementedInterfaces();
            containerBuilder.RegisterType<InsertFactHelper>().AsImplementedInterfaces();
            containerBuilder.RegisterType<TableImportHelper>().AsImplementedInterfaces();
            containerBuilder.RegisterType<HashHelper>().AsImplementedInterfaces();
            containerBuilder.RegisterType<DataCommitHelper>().AsImplementedInterfaces();

            // The lambda runs on first resolution, and SingleInstance makes every later consumer
            // receive that same MD5 object for the container's lifetime.
            containerBuilder.Register(_ => MD5.Create()).SingleInstance();
            return containerBuilder;
        }
    }
}

/*
 * Resolves and registers services through the common service locator, MvvmLight's SimpleIoc and
 * Autofac. RegisterDatabase builds an Autofac container around a given database and SQLite
 * connection and registers it in SimpleIoc as IContainer. The generic GetInstance falls back to
 * that container for types SimpleIoc does not hold. UnregisterDatabase disposes and removes the
 * container. RegisterContainerUtility builds a separate Autofac container for licensing and
 * exposes its IContainerUtility through SimpleIoc. The class has no fields, so callers create a
 * new instance wherever they need one.
 */
using Autofac;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DAL.Connector;
using VELMELIN.Particles.Licensing.ContainerUtility;
using VELMELIN.Particles.Licensing.ContainerUtility.Autofac;
using VELMELIN.Particles.Licensing.LicenseFile;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.AutofacIntegration;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Repository;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.ReportRepository.SQLite.ReportRepository;
using VELMELIN.RTK.WPF.Messages;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.Settings;
using VELMELIN.RTP.WPF.Components.Licensing.Helpers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Reflection;
using VELMELIN.DatabaseConnection.Autofac;
using VELMELIN.Particles.ReportRepository.Database.Autofac;
using VELMELIN.Particles.FilingIndicatorRepository.Database.Autofac;
using VELMELIN.DatabaseConnection.SQLKataAutofac;
using VELMELIN.Particles.DDS.Structure.Factory.Autofac;
using VELMELIN.Particles.DDS.Repository.Factory.Database.Autofac;
using VELMELIN.Particles.DDS.MappingUtility.Autofac;
using VELMELIN.RTK.ViewStructure.Builder.TableBuilder;
using VELMELIN.Particles.ImportExport.ExcelPropertiesUtility.Writer;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Autofac;
using VELMELIN.DPM.DTO.Repository.Autofac;
using Microsoft.Extensions.Logging;
using VELMELIN.RTK.FilingIndicatorRepository.SQLite.Repositories;
using VELMELIN.RTK.FilingIndicatorRepository;

namespace VELMELIN.RTP.WPF.Helpers
{
    internal class ServiceLocatorHelper
    {
        /// <summary>
        /// Each property resolves again on every access, so it always reflects the current
        /// registrations rather than a cached instance.
        /// </summary>
        public SettingsProvider SettingsProvider => CommonServiceLocator.ServiceLocator.Current.GetInstance<SettingsProvider>();

        public ILicenseUtility LicenseUtility => CommonServiceLocator.ServiceLocator.Current.GetInstance<ILicenseUtility>();

        public LicenseHelper LicenseHelper => CommonServiceLocator.ServiceLocator.Current.GetInstance<LicenseHelper>();

        public IContainerUtility ContainerUtility => CommonServiceLocator.ServiceLocator.Current.GetInstance<IContainerUtility>();

        public IEventBus EventBus => CommonServiceLocator.ServiceLocator.Current.GetInstance<IEventBus>();

        public MessageProvider MessageProvider => CommonServiceLocator.ServiceLocator.Current.GetInstance<MessageProvider>();

        public IContainer Container => CommonServiceLocator.ServiceLocator.Current.GetInstance<IContainer>();

        /// <summary>
        /// SimpleIoc registrations take precedence. The Autofac container is consulted only once
        /// RegisterDatabase has placed it in SimpleIoc. A type found in neither throws
        /// ArgumentException.
        /// </summary>
        public T GetInstance<T>()
        {
            if (GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.IsRegistered<T>())
            {
                return GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<T>();
            }

            if (GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.IsRegistered<IContainer>())
            {
                var autofacContainer = CommonServiceLocator.ServiceLocator.Current.GetInstance<IContainer>();
                if (autofacContainer.IsRegistered<T>())
                {
                    return autofacContainer.Resolve<T>();
                }
            }

            throw new ArgumentException($"Unable to resolve type {typeof(T)}.");
        }

        /// <summary>
        /// Unlike the generic GetInstance, the keyed and all-instances lookups go straight to the
        /// service locator with no Autofac fallback.
        /// </summary>
        public T GetInstance<T>(string key)
        {
            return CommonServiceLocator.ServiceLocator.Current.GetInstance<T>(key);
        }

        public IEnumerable<T> GetAllInstances<T>()
        {
            return CommonServiceLocator.ServiceLocator.Current.GetAllInstances<T>();
        }

        /// <summary>
        /// Checks SimpleIoc only, so a type that only the Autofac container can supply reports
        /// false here.
        /// </summary>
        public bool IsRegistered<T>()
        {
            return GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.IsRegistered<T>();
        }

        public void Unregister<T>() where T : class
        {
            GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.Unregister<T>();
        }

        public void Unregister<T>(string key) where T : class
        {
            GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.Unregister<T>(key);
        }

        public void Register<T>(Func<T> factory) where T : class
        {
            GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.Register<T>(factory);
        }

        public void Register<T>(Func<T> factory, string key) where T : class
        {
            GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.Register(factory, key);
        }

        public void Register<TInterface, TClass>() where TInterface : class where TClass : class, TInterface
        {
            GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.Register<TInterface, TClass>();
        }

        public void RegisterDatabase(IDatabase database, IDbConnection microsoftConnection)
        {
            // The factory returns the same database object each time, so every later resolution
            // shares it.
            GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.Register(() =>
            {
                return database;
            });

            var builder = new ContainerBuilder();

            builder
                .AddDatabaseIntegration(database)
                .AddDpmDbExtractorIntegration()
                .AddDDSStructureBuilderIntegration()
                .AddDatabaseDDSRepositoryIntegration()
                .AddDDSMappingUtilityIntegration();

            // Each repository interface maps to one concrete type, and by Autofac's default a new
            // instance is created for every resolve.
            builder.RegisterType<AxisRepository>().As<IAxisRepository>();
            builder.RegisterType<DimensionRepository>().As<IDimensionRepository>();
            builder.RegisterType<DomainRepository>().As<IDomainRepository>();
            builder.RegisterType<FrameworkRepository>().As<IFrameworkRepository>();
            builder.RegisterType<HierarchyNodeRepository>().As<IHierarchyNodeRepository>();
            builder.RegisterType<HierarchyRepository>().As<IHierarchyRepository>();
            builder.RegisterType<MemberRepository>().As<IMemberRepository>();
            builder.RegisterType<MetricHierarchyNodeRepository>().As<IMetricHierarchyNodeRepository>();
            builder.RegisterType<MetricHierarchyRepository>().As<IMetricHierarchyRepository>();
            builder.RegisterType<MetricRepository>().As<IMetricRepository>();
            builder.RegisterType<ModuleRepository>().As<IModuleRepository>();
            builder.RegisterType<OrdinateRepository>().As<IOrdinateRepository>();
            builder.RegisterType<TableGroupRepository>().As<ITableGroupRepository>();
            builder.RegisterType<TableRepository>().As<ITableRepository>();
            builder.RegisterType<TaxonomyRepository>().As<ITaxonomyRepository>();
            builder.RegisterType<SQLiteReportRepository>().As<IReportRepository>();

            builder
                .AddSqlKataIntegration()
                .AddDPMDatabaseExtractorIntegration()
                .AddDTORepositoryIntegrationAsInstancePerLifetimeScope()
                .AddDdsStructureFactoryCachedIntegration()
                .AddDatabaseDdsRepositoryFactoryIntegration(50)
                .AddDdsMappingUtilityIntegration()
                .AddDatabaseFilingIndicatorIntegration()
                .AddDatabaseReportRepositoryIntegration();

            // Registers the SQLite connection as a second database integration, alongside the
            // IDatabase one added above.
            builder.AddDatabaseIntegration(microsoftConnection, VELMELIN.DatabaseConnection.DatabaseType.SQLite);

            builder.RegisterType<ReportPropertiesWriter>().As<IReportPropertiesWriter>();

            // Open generic registration: any ILogger<X> resolves to Logger<X>, one per lifetime
            // scope. Logger<X> needs the ILoggerFactory instance registered next.
            builder.RegisterGeneric(typeof(Logger<>)).As(typeof(ILogger<>)).InstancePerLifetimeScope();

            builder.RegisterInstance(new LoggerFactory()).As<ILoggerFactory>();

            builder.RegisterType<SQLiteFilingIndicatorRepository>().As<IFilingIndicatorRepository>();

            builder.RegisterType<TableStructureBuilder>();

            // Lets Autofac construct any concrete class that has no explicit registration, filling
            // its constructor dependencies from the container.
            builder.RegisterSource(new Autofac.Features.ResolveAnything.AnyConcreteTypeNotAlreadyRegisteredSource());

            // The container is built inside the factory, when IContainer is first resolved from
            // SimpleIoc. The closure keeps the builder alive until then.
            GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.Register(() =>
            {
                return builder.Build();
            });

            // These resolutions go through the IContainer fallback, so they force the container to
            // be built. Database preparation and a first read of all ordinates therefore happen
            // during registration rather than on first use.
            var serviceLocatorHelper = new ServiceLocatorHelper();
            serviceLocatorHelper.GetInstance<IDatabasePreparer>().Prepare();
            serviceLocatorHelper.GetInstance<IOrdinateRepository>().GetAll();
        }

        /// <summary>
        /// Any earlier registration is removed first, so the method can be called again, for
        /// example with a different proxy.
        /// </summary>
        public void RegisterContainerUtility(IWebProxy proxy = null)
        {
            if (IsRegistered<IContainerUtility>())
            {
                Unregister<IContainerUtility>();
            }

            string downloadPath = new DownloadPathHelper().GetDownloadPath();

            var serverUrl = "https://licensing-api.example";
            
            var installationPassword = "<INSTALLATION_PASSWORD>";

            // The version of the assembly holding this class is passed to the licensing
            // integration.
            var applicationVersion = Assembly.GetAssembly(GetType()).GetName().Version.ToString();

            var proxyHelper = new ProxyHelper();

            // An explicit proxy is kept. With null, the proxy settings decide, and the result may
            // still be null, meaning no proxy.
            proxy = proxyHelper.GetProxyFromSettings(proxy);

            // A container separate from the database one, built immediately from the download
            // path, server address, installation password, version, application type and proxy.
            var container = ContainerUtilityAutofacIntegration.AddContainerUtilityIntegration(new ContainerBuilder(), downloadPath, serverUrl, installationPassword, applicationVersion, VELMELIN.Particles.Licensing.LicenseFile.Models.ApplicationType.RTP.ToString(), proxy).Build();

            // SimpleIoc invokes this factory, which resolves IContainerUtility from the licensing
            // container built above.
            Register<IContainerUtility>(() => container.Resolve<IContainerUtility>());
        }

        /// <summary>
        /// Disposing the Autofac container also disposes the disposable components it created.
        /// Removing it then stops GetInstance from falling back to it.
        /// </summary>
        public void UnregisterDatabase()
        {
            CommonServiceLocator.ServiceLocator.Current.GetInstance<IContainer>().Dispose();
            GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.Unregister<IContainer>();
        }
    }
}

/*
 * Registers the XBRL import services in an Autofac container and picks one of two context-mapping
 * pipelines by probing the database. The extension method adds the shared services, such as the
 * importer, factories, resolvers and QName mappers. It then asks IsOldMapping whether a datapoint
 * address table can be queried and registers either the V1 or the V2 implementations of
 * IContextResolver and IEtl, never both. The connection must already be usable when the method is
 * called, because the probe runs during registration.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Security.Cryptography;
using Autofac;
using VELMELIN.Particles.ImportExport.XBRL.Import;
using VELMELIN.Particles.ImportExport.XBRL.Import.Etls;
using VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V1;
using VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V2;
using VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V2.Mapping;
using VELMELIN.Particles.ImportExport.XBRL.Import.Helpers;
using VELMELIN.Particles.ImportExport.XBRL.Import.Resolvers;
using VELMELIN.Particles.ImportExport.XBRL.Model;
using VELMELIN.Particles.ImportExport.XBRL.Model.Utilities;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.DatabaseProvider;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2.DatabaseProvider.Providers.InMemoryProviderHelpers;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using System.Runtime.CompilerServices;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Autofac
{
    public static class XbrlImportAutofacIntegration
    {
        /// <summary>
        /// Returns the same builder so further registrations can be chained; the layout probe runs
        /// here, once, not each time a service is resolved.
        /// </summary>
        public static ContainerBuilder AddXbrlImportIntegration(this ContainerBuilder containerBuilder, IDbConnection dbConnection)
        {
        #nullable disable            
            // RegisterInstance shares this one MD5 object with every component that resolves MD5.
            containerBuilder.RegisterInstance(MD5.Create()).As<MD5>();
            // One HashCodeUtility per lifetime scope, so components resolved in the same scope
            // share it.
            containerBuilder.RegisterType<HashCodeUtility>().As<IHashCodeUtility>().InstancePerLifetimeScope();
        #nullable restore
            // Registrations without a lifetime call give a new instance on every resolve.
            containerBuilder.RegisterType<XbrlImporter>().As<IXbrlImporter>();
            containerBuilder.RegisterType<FactFactory>().As<IFactFactory>();
            containerBuilder.RegisterType<ContextFactory>().As<IContextFactory>();

            // resolvers
            containerBuilder.RegisterType<FilingIndicatorResolver>().As<IFilingIndicatorResolver>();
            containerBuilder.RegisterType<FactResolver>().As<IFactResolver>();
            containerBuilder.RegisterType<CurrencyResolver>().As<ICurrencyResolver>();

            containerBuilder.RegisterType<ValueConverter>().As<IValueConverter>();
            // The QName mappers are scoped, so each lifetime scope holds one mapper per DTO type.
            containerBuilder.RegisterType<DtoQnameMapper<IMember, MemberCode>>().As<IDtoQnameMapper<IMember>>().InstancePerLifetimeScope();
            containerBuilder.RegisterType<CurrencyMemberDtoQnameMapper>().As<IDtoQnameMapper<ICurrencyMember>>().InstancePerLifetimeScope();

            // Metrics are keyed by MemberCode, the same code type used for members.
            containerBuilder.RegisterType<DtoQnameMapper<IMetric, MemberCode>>().As<IDtoQnameMapper<IMetric>>().InstancePerLifetimeScope();
            containerBuilder.RegisterType<DtoQnameMapper<IDimension, DimensionCode>>().As<IDtoQnameMapper<IDimension>>().InstancePerLifetimeScope();
            containerBuilder.RegisterType<DtoQnameMapper<IDomain, DomainCode>>().As<IDtoQnameMapper<IDomain>>().InstancePerLifetimeScope();
            containerBuilder.RegisterType<CurrencyDtoQnameMapper>().As<ICurrencyDtoQnameMapper>().InstancePerLifetimeScope();

            // Old mapping
            if (IsOldMapping(dbConnection))
            {
                // Older layout: addresses come from the database address provider, with V1 context
                // resolution and ETL.
                containerBuilder.RegisterType<CachingDatabaseAddressProvider>().As<IAddressProvider>();
                containerBuilder.RegisterType<Etls.V1.ContextResolver>().As<IContextResolver>();
                containerBuilder.RegisterType<Etls.V1.Etl>().As<IEtl>();
            }
            // New Mapping
            else
            {
                // Newer layout: datapoints are built and resolved by the in-memory resolver,
                // together with the special-dimension provider and V2 context resolution and ETL.
                containerBuilder.RegisterType<DatabaseCacheHelper>().As<IDatabaseCacheHelper>();
                containerBuilder.RegisterType<DatapointBuilder>().As<IDatapointBuilder>();
                containerBuilder.RegisterType<InMemoryDatapointResolver>().As<IDatapointResolver>();
                containerBuilder.RegisterType<SpecialDimensionsProvider>().As<ISpecialDimensionsProvider>();
                containerBuilder.RegisterType<Etls.V2.ContextResolver>().As<IContextResolver>();
                containerBuilder.RegisterType<Etls.V2.Etl>().As<IEtl>();
            }



            // These context services are registered for both layouts.
            containerBuilder.RegisterType<DdsContextColumnQnameResolver>().As<IDdsContextColumnQnameResolver>();
            containerBuilder.RegisterType<ContextSplitter>().As<IContextSplitter>();
            containerBuilder.RegisterType<ContextRowMapper>().As<IContextRowMapper>();

            containerBuilder.RegisterType<ContextEtl>().As<IContextEtl>();

            return containerBuilder;
        }

        /// <summary>
        /// Returns false when the probe query runs, meaning the Datapoint_Address_Dimension_Member
        /// table is present and the newer layout is used.
        /// </summary>
        private static bool IsOldMapping(IDbConnection dbConnection)
        {
            try
            {
                using (var dbCommand = dbConnection.CreateCommand())
                {
                    dbCommand.CommandText = "SELECT * FROM Datapoint_Address_Dimension_Member LIMIT 1;";
                    // No rows are read; only whether the statement runs without error matters.
                    dbCommand.ExecuteNonQuery();
                    return false;
                }
                    
            }
            catch (DbException)
            {
                // Only the database's own error, such as a missing table, selects the older
                // layout; a closed connection throws on to the caller.
                return true;
            }
        }



    }
}

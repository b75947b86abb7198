/*
 * Registers the services for XBRL import and export with an Autofac container builder through two
 * extension methods, each returning the same builder so calls can be chained. Both register
 * currency data read from views through an IDatabase resolved from the container at resolution
 * time, so IDatabase must already be registered by the caller. The import method probes the passed
 * database once, while it registers, to choose between two sets of ETL and context-building types.
 * The export method binds module and decimal handling to the given report.
 */
using Autofac;

using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DDS.MappingUtility;
using VELMELIN.RTK.ImportExport.Export;
using VELMELIN.RTK.ImportExport.Import;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.DatabaseProvider;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Interface;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2.DatabaseProvider;
using VELMELIN.RTK.ImportExport.XBRL.Etl.Factory;
using VELMELIN.RTK.ImportExport.XBRL.Etl.Performer;
using VELMELIN.RTK.ImportExport.XBRL.Etl.Resolver;
using VELMELIN.RTK.ImportExport.XBRL.ETLV2;
using VELMELIN.RTK.ImportExport.XBRL.Exporter;
using VELMELIN.RTK.ImportExport.XBRL.Exporter.Providers;
using VELMELIN.RTK.ImportExport.XBRL.Exporter.XbrlWriter.FilingRules.EIOPA;
using VELMELIN.RTK.ImportExport.XBRL.Importer;
using VELMELIN.RTK.ImportExport.XBRL.Importer.XDocumentBasedParser;
using VELMELIN.RTK.ImportExport.XBRL.ImporterV2;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Factory;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces.FilingRules;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Provider;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Resolver;
using VELMELIN.RTK.ReportRepository;

using System;
using System.Collections.Generic;
using System.Data;

namespace VELMELIN.RTK.ImportExport.XBRL.AutofacIntegration
{
	public static class XbrlAutofacConfiguration
	{
		public static ContainerBuilder AddXbrlImportAutofacIntegration(this ContainerBuilder containerBuilder, IDatabase database, string defaultCurrency)
		{
			// With Autofac's default per-dependency lifetime, this lambda runs again on every
			// resolution, so each resolution queries the view anew.
			containerBuilder.Register(x => GetMemberToUnitMapping(x.Resolve<IDatabase>())).AsSelf();
			containerBuilder.Register(x => GetMultiCurrencyConfiguration(x.Resolve<IDatabase>())).AsSelf();
			// The currency resolver's "reportCurrency" constructor argument is fixed here; its
			// other dependencies come from the container.
			containerBuilder.RegisterType<IDBasedCurrencyResolver>().WithParameter(new NamedParameter("reportCurrency", defaultCurrency)).As<ICurrencyResolver>();


			// The check runs once, while registering, against the passed database rather than the
			// one the container later resolves.
			if (IsOldVersion(database))
			{
				containerBuilder.RegisterType<CachingDatabaseProvider>().As<IAddressProvider>();
				containerBuilder.RegisterType<ImportEtlPerformer>().As<IImportEtl>();
				containerBuilder.RegisterType<ImportContextBuilder>().As<IImportContextBuilder>();
			}
			else
			{
				containerBuilder.RegisterType<DatapointProvider>().As<IDatapointProvider>();
				// The "specialDimensions" argument is filled at resolution time by resolving
				// IDatapointProvider, so this builder depends on the registration just above.
				containerBuilder.RegisterType<SpecialDimensionImportContextBuilder>().As<IImportContextBuilder>().
					WithParameter((ai, c) => ai.Name == "specialDimensions", (ai, c) => c.Resolve<IDatapointProvider>().GetSpecialExplicitDimensions());
				containerBuilder.RegisterType<ImportETL>().As<IImportEtl>();
			}

			containerBuilder.RegisterType<XDocumentXBRLParser>().As<IImporter>();

			return containerBuilder;
		}

		public static ContainerBuilder AddXbrlExportAutofacIntegration(this ContainerBuilder containerBuilder, IReport report, string defaultCurrency)
		{
			containerBuilder.Register(x => GetMemberToUnitMapping(x.Resolve<IDatabase>())).AsSelf();
			containerBuilder.Register(x => GetMultiCurrencyConfiguration(x.Resolve<IDatabase>())).AsSelf();
			containerBuilder.RegisterType<IDBasedCurrencyResolver>().WithParameter(new NamedParameter("reportCurrency", defaultCurrency)).As<ICurrencyResolver>();

			containerBuilder.RegisterType<ExportEtlPerformer>().As<IExportEtl>();
			// The module provider captures the report's InstanceID when it is created, so it
			// serves only this report.
			containerBuilder.Register(x => new ModuleProvider(report.InstanceID, x.Resolve<IDatabase>())).As<IModuleProvider>();
			containerBuilder.RegisterType<NamespaceAndPrefixProvider>().As<INamespaceAndPrefixProvider>();
			containerBuilder.RegisterType<EiopaFilingRuleSet>().As<IFilingRuleSet>();
			containerBuilder.RegisterType<FactFactory>().As<IFactFactory>();
			containerBuilder.RegisterType<ContextFactory>().As<IContextFactory>();

			// IDDSMappingUtility must be registered elsewhere; only the keys of the report's
			// mapping reach the Solvency resolver.
			containerBuilder.Register(x => GetDecimalResolver(report, x.Resolve<IDDSMappingUtility>().GetMapping(report).Keys)).As<IDecimalResolver>();
			containerBuilder.RegisterType<IDBasedFactResolver>().As<IFactResolver>();
			containerBuilder.RegisterType<IDBasedContextResolver>().As<IContextResolver>();

			containerBuilder.RegisterType<XbrlExporter>().As<IExporter>();

			return containerBuilder;
		}

		private static IDecimalResolver GetDecimalResolver(IReport report, IEnumerable<DDS.Structure.Model.IDDSStructure> dDSStructures)
		{
			// The owner comparisons are case-sensitive, but the framework code is lower-cased
			// first, so owner "cbi" with framework "NST" becomes "nst" and falls through to the
			// Solvency resolver, while "cbi" with any other framework gets the EBA resolver.
			if (report.Module.Code.ConceptOwner == "eba"
				|| report.Module.Code.ConceptOwner == "srb"
				|| report.Module.Code.ConceptOwner == "boe"
				|| (report.Module.Code.ConceptOwner == "cbi" && report.Module.Code.FrameworkCode.ToLower() != "nst"))
			{
				return new EBADecimalResolver();
			}

			return new SolvencyDecimalResolver(dDSStructures);
		}

		/// <summary>
		/// Any exception from the probe counts as the old schema, including a failed connection,
		/// not only a missing table.
		/// </summary>
		private static bool IsOldVersion(IDatabase database)
		{
			try
			{
				database.ExecuteNonQuery("SELECT * FROM Datapoint_Address_Dimension_Member LIMIT 1;");
				return false;
			}
			catch (Exception)
			{
				return true;
			}
		}

		private static IDBasedCurrencyResolver.MultiCurrencyConfiguration GetMultiCurrencyConfiguration(IDatabase database)
		{
			using IDbCommand cmd = database.CreateCommand();
			cmd.CommandText = "SELECT * FROM vwMultiCurrencyConfiguration";

			using IDataReader reader = cmd.ExecuteReader();
			// Only the first row is read, and its first three columns are taken as integers in
			// order.
			reader.Read();
			return new IDBasedCurrencyResolver.MultiCurrencyConfiguration(
				reader.GetInt32(0),
				reader.GetInt32(1),
				reader.GetInt32(2)
			);
		}

		private static IDBasedCurrencyResolver.MemberToUnitMapping GetMemberToUnitMapping(IDatabase database)
		{
			using IDbCommand cmd = database.CreateCommand();
			// Rows with a null currency are filtered out so that GetString never sees a null unit
			// name.
			cmd.CommandText = "SELECT * FROM vwMemberCurrencyMapping WHERE Currency IS NOT NULL";

			using IDataReader reader = cmd.ExecuteReader();
			Dictionary<int, string> memberToUnitMapping = new();
			while (reader.Read())
			{
				int memberID = reader.GetInt32(0);
				string unitName = reader.GetString(1);

				// Dictionary.Add throws on a repeated member ID, so the view must yield at most
				// one currency per member.
				memberToUnitMapping.Add(memberID, unitName);
			}
			return new IDBasedCurrencyResolver.MemberToUnitMapping(memberToUnitMapping);
		}
	}
}

/*
 * Registers the XBRL export pipeline in an Autofac container, binding factories, XML writers,
 * resolvers and the exporter to their interfaces. Two database lookups run at resolution time
 * through a resolved IDbConnection. One decides whether the Solvency resolver decorates the base
 * currency resolver. The other reads the multi-currency configuration row and maps its database
 * IDs onto dimensions and members from the repositories. The overload taking a delegate lets
 * callers supply that configuration another way, while the parameterless overload uses the
 * database lookup.
 */
namespace VELMELIN.Particles.ImportExport.XBRL.Export.Autofac;

using global::Autofac;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;

using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.ImportExport.XBRL.Export.Resolvers;
using VELMELIN.Particles.ImportExport.XBRL.Export.XML;
using VELMELIN.Particles.ImportExport.XBRL.Export.XML.Writers;
using VELMELIN.Particles.ImportExport.XBRL.Model.Utilities;


/// <summary>
/// Methods used to register implementations of the XBRL export interfaces in the Autofac container.
/// </summary>
public static class XbrlExportAutofacIntegration
{
    /// <summary>
    /// Method to add an implementation of <see cref="IXbrlExporter"/> to the Autofac container.
    /// </summary>
    /// <param name="containerBuilder">The current Autofac container to add stuff to.</param>
    /// <returns>The modified Autofac container.</returns>
    public static ContainerBuilder AddXbrlExport(this ContainerBuilder containerBuilder) =>
        containerBuilder.AddXbrlExport(GetMultiCurrencyConfiguration);

    public static ContainerBuilder AddXbrlExport(
        this ContainerBuilder containerBuilder,
        Func<IComponentContext, MultiCurrencyConfiguration> getMultiCurrencyConfiguration
        )
    {
        // RegisterInstance makes this one MD5 object shared by every resolution across all scopes.
        containerBuilder.RegisterInstance(MD5.Create()).As<MD5>();
        // One HashCodeUtility per lifetime scope, unlike the other registrations here, which get a
        // new instance per dependency.
        containerBuilder.RegisterType<HashCodeUtility>().As<IHashCodeUtility>().InstancePerLifetimeScope();

        // No lifetime is set, so the delegate runs on every resolution; with the default factory,
        // each resolution queries the database again.
        containerBuilder.Register(cc => getMultiCurrencyConfiguration(cc)).As<MultiCurrencyConfiguration>();

        containerBuilder.RegisterType<FactFactory>().As<IFactFactory>();
        containerBuilder.RegisterType<ContextFactory>().As<IContextFactory>();
        containerBuilder.RegisterType<Etl>().As<IEtl>();

        containerBuilder.RegisterType<ContextWriter>().As<IContextWriter>();
        containerBuilder.RegisterType<ExplicitContextWriter>().As<IExplicitContextWriter>();
        containerBuilder.RegisterType<TypedContextWriter>().As<ITypedContextWriter>();
        containerBuilder.RegisterType<FactWriter>().As<IFactWriter>();
        containerBuilder.RegisterType<FilingIndicatorWriter>().As<IFilingIndicatorWriter>();
        containerBuilder.RegisterType<UnitWriter>().As<IUnitWriter>();
        containerBuilder.RegisterType<SchemaRefElementWriter>().As<ISchemaRefElementWriter>();
        containerBuilder.RegisterType<XbrlElementWriter>().As<IXbrlElementWriter>();
        containerBuilder.RegisterType<XbrlBuilder>().As<IXbrlBuilder>();
        containerBuilder.RegisterType<ContextResolver>().As<IContextResolver>();
        containerBuilder.RegisterType<FactResolver>().As<IFactResolver>();

        containerBuilder.RegisterType<CurrencyResolver>().As<ICurrencyResolver>();
        // The predicate is checked when ICurrencyResolver is resolved. If it is true,
        // SolvencyCurrencyResolver wraps the CurrencyResolver registered above; otherwise the
        // plain CurrencyResolver is returned.
        containerBuilder.RegisterDecorator<SolvencyCurrencyResolver, ICurrencyResolver>(dc => IsSolvencyMulticurrencyPresent(dc));

        containerBuilder.RegisterType<DecimalResolverFactory>().As<IDecimalResolverFactory>();

        containerBuilder.RegisterType<XbrlExporter >().As<IXbrlExporter >();

        return containerBuilder;
    }

    private static bool IsSolvencyMulticurrencyPresent(
        IComponentContext componentContext)
    {
        // Any exception here yields false, whether it comes from resolving the connection,
        // creating the command, or running a query against a view that does not exist.
        try
        {
            using (IDbCommand command = componentContext.Resolve<IDbConnection>().CreateCommand())
            {
                command.CommandText = "SELECT * FROM vwSolvencyMultiCurrency LIMIT 1;";
                // No rows are read; success only shows that the statement executed, and LIMIT 1
                // keeps that cheap.
                command.ExecuteNonQuery();
                return true;
            }
        }
        catch
        {
            return false;
        }
    }
    public static MultiCurrencyConfiguration GetMultiCurrencyConfiguration(IComponentContext componentContext)
    {
        IDbConnection dbConnection = componentContext.Resolve<IDbConnection>();

        using (IDbCommand command = dbConnection.CreateCommand())
        {
            command.CommandText = @"SELECT CurrencyDimensionID, CurrencyApproachDiemensionID, CurrencyApporachMemberID FROM vwMultiCurrencyConfiguration";
            using (IDataReader configurationReader = command.ExecuteReader())
            {
                // Only the first row is used. A missing row or a null in any of the three columns
                // gives the empty configuration.
                if (configurationReader.Read() && !configurationReader.IsDBNull(0) && !configurationReader.IsDBNull(1) && !configurationReader.IsDBNull(2))
                {
                    int currencyDimensionExternalDatabaseID = configurationReader.GetInt32(0);
                    int currencyApproachDimensionExternalDatabaseID = configurationReader.GetInt32(1);
                    int currencyApproachMemberExternalDatabaseID = configurationReader.GetInt32(2);

                    IDimensionRepository dimensionRepository = componentContext.Resolve<IDimensionRepository>();
                    // Keyed by each explicit dimension's DatabaseID external code; non-explicit
                    // dimensions are dropped, and two dimensions with the same code make
                    // ToDictionary throw.
                    Dictionary<int, IExplicitDimension> explicitDimensions = dimensionRepository.GetAll().OfType<IExplicitDimension>().ToDictionary(x => Convert.ToInt32(x.ExternalCodes["DatabaseID"]), x => x);

                    // If either dimension ID has no match, the empty configuration is returned
                    // instead of an exception.
                    if (explicitDimensions.ContainsKey(currencyDimensionExternalDatabaseID) && explicitDimensions.ContainsKey(currencyApproachDimensionExternalDatabaseID))
                    {
                        IExplicitDimension currencyDimension = explicitDimensions[currencyDimensionExternalDatabaseID];
                        IExplicitDimension currencyApproachDimension = explicitDimensions[currencyApproachDimensionExternalDatabaseID];

                        IMemberRepository memberRepository = componentContext.Resolve<IMemberRepository>();
                        // Unlike the dimension lookup, this has no fallback. Single throws when no
                        // member, or more than one member, has the approach member ID; for
                        // example, two members both coded 42 fail here.
                        IMember approachValue = memberRepository.GetAll().Single(x => Convert.ToInt32(x.ExternalCodes["DatabaseID"]) == currencyApproachMemberExternalDatabaseID);

                        return new MultiCurrencyConfiguration(currencyDimension, currencyApproachDimension, approachValue);
                    }
                }
            }
        }

        // Reached whenever the row or the dimensions are missing, so callers always get a
        // configuration object.
        return new MultiCurrencyConfiguration();
    }
}

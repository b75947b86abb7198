/*
 * Wires the data-point model extraction into an Autofac container: converters, helpers and
 * extractors are registered as services, the shared caches as single dictionaries, and
 * IDPMContainer as the product of the top extractor. Nothing runs at registration; the first
 * resolve of IDPMContainer builds the extractor graph and runs the whole extraction, so the
 * database and SqlKata services must be registered before that resolve, though not before this
 * call. The method returns the same builder for chaining.
 */
using System.Collections.Concurrent;
using Autofac;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Concepts;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Dimensions;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Dimensions.Categorisations;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains.Members;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.Axes;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.TableGroups;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.Tables;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers.Converters;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Proxies;
using VELMELIN.DPM.Model;
using VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.Model.Reporting.Tables;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Autofac;

/// <summary>
/// Registers the extractors that read the data-point model of a container database (over the
/// registered IDbConnection and SqlKata Compiler), and the model they build as IDPMContainer.
/// </summary>
public static class DPMDatabaseExtractorAutofacIntegration
{
    /// <summary>
    /// Every extractor is a single instance, so the objects it maps are cached once for the
    /// container. The object caches are shared between the extractors that map the same rows by
    /// different parents, so one row gives one object (a cell's ordinates are its axes' ordinates).
    /// </summary>
    public static ContainerBuilder AddDPMDatabaseExtractorIntegration(this ContainerBuilder containerBuilder)
    {
        // The data reader helper keeps the column ordinals of the queries it has read, so each
        // extractor (and each QName helper) gets its own.
        containerBuilder.RegisterType<DataReaderHelper>().AsImplementedInterfaces().InstancePerDependency();
        // Being per dependency, a helper is held for the lifetime of the singleton that takes it
        // and is not shared between consumers.
        containerBuilder.RegisterType<QNameHelper>().AsImplementedInterfaces().InstancePerDependency();

        // Converters and helpers
        containerBuilder.RegisterType<AxisOrientationConverter>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<BalanceTypeConverter>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<DataTypeConverter>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<PeriodTypeConverter>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<MultiCurrencyProvider>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<DatabaseTablePreparer>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<DatabasePreparer>().AsImplementedInterfaces().SingleInstance();
        // Registered as an open generic: each closed IConceptProxyFactory<T> that is resolved gets
        // its own single instance.
        containerBuilder.RegisterGeneric(typeof(ConceptProxyFactory<>)).As(typeof(IConceptProxyFactory<>)).SingleInstance();

        // The member extractor hands its lookups to this one resolver, which the domain and
        // hierarchy node extractors use.
        containerBuilder.RegisterType<MemberResolver>().As<IMemberResolver>().SingleInstance();

        // Shared object caches
        containerBuilder.Register(_ => new ConcurrentDictionary<(int HierarchyID, int MemberID), IHierarchyNode>()).SingleInstance();
        // Autofac tells these caches apart only by their closed dictionary type, so a new cache
        // needs a key and value pair that no other registration here uses, or it would take the
        // place of the earlier one.
        containerBuilder.Register(_ => new ConcurrentDictionary<int, IHierarchy>()).SingleInstance();
        // ConcurrentDictionary lets the singleton extractors add and look up entries from several
        // threads without locks of their own.
        containerBuilder.Register(_ => new ConcurrentDictionary<int, IOrdinate>()).SingleInstance();
        containerBuilder.Register(_ => new ConcurrentDictionary<int, ITable>()).SingleInstance();
        containerBuilder.Register(_ => new ConcurrentDictionary<int, ITableGroup>()).SingleInstance();

        // Concepts
        containerBuilder.RegisterType<OwnerExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<LanguageExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<LabelExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<ReleaseExtractor>().AsImplementedInterfaces().SingleInstance();

        // Dictionary
        containerBuilder.RegisterType<ExplicitDomainExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<TypedDomainExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<MetricDomainExtractor>().AsImplementedInterfaces().SingleInstance();
        // It also implements IModelExtractor<int, IMetricDomain> and reads through that service,
        // so it is registered under its own interface only.
        containerBuilder.RegisterType<DefaultMetricDomainExtractor>().As<IDefaultMetricDomainExtractor>().SingleInstance();
        containerBuilder.RegisterType<MemberExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<MetricExtractor>().AsImplementedInterfaces().SingleInstance();
        // Exposed only under ICellBasedMetricExtractor, so resolving any other interface it
        // implements never yields it.
        containerBuilder.RegisterType<CellBasedMetricExtractor>().As<ICellBasedMetricExtractor>().SingleInstance();
        containerBuilder.RegisterType<DomainBasedHierachyExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<DimensionBasedHierarchyExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<HierarchyBasedHierarchyNodeExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<HierarchyNodeBasedHierarchyNodeExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<DimensionExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<ExplicitDimensionExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<TypedDimensionExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<ExplicitCategorisationExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<MetricCategorisationExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<SemiOpenCategorisationExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<TypedCategorisationExtractor>().AsImplementedInterfaces().SingleInstance();
        // The order of registrations does not matter for wiring: Autofac resolves constructor
        // parameters from all registrations, wherever they appear in this method.
        containerBuilder.RegisterType<DictionaryContainerExtractor>().AsImplementedInterfaces().SingleInstance();

        // Reporting requirements
        containerBuilder.RegisterType<FrameworkExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<TaxonomyExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<ModuleExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<ModuleBasedTableGroupExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<TableGroupBasedTableGroupExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<ModuleTableGroupOrdersExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<ModuleBasedTableExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<TableGroupBasedTableExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<TableCellExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<TableAxisExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<ClosedAxisExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<OpenAxisExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<SemiOpenAxisExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<AxisBasedOrdinateExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<CellBasedOrdinateExtractor>().AsImplementedInterfaces().SingleInstance();
        containerBuilder.RegisterType<OrdinateBasedOrdinateExtractor>().AsImplementedInterfaces().SingleInstance();

        // The whole model, extracted once
        containerBuilder.RegisterType<DPMContainerExtractor>().AsImplementedInterfaces().SingleInstance();
        // The lambda runs once, on the first IDPMContainer resolve; SingleInstance keeps the
        // returned model, so later resolves get that same object and GetDPMContainer is not called
        // again. A failure in extraction surfaces at that first resolve.
        containerBuilder.Register(c => c.Resolve<IDPMContainerExtractor>().GetDPMContainer()).As<IDPMContainer>().SingleInstance();

        // Returning the builder lets this call sit in a chain with other registration calls.
        return containerBuilder;
    }
}

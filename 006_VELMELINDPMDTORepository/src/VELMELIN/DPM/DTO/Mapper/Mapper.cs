/*
 * Turns the model held by an IDPMContainer into DTO objects, with Map<T> choosing what to build
 * from the requested interface's name. Each private Map method walks either the dictionary side
 * (domains, dimensions, members, hierarchies, metrics) or the reporting side (frameworks →
 * taxonomies → modules → table groups and tables → axes → ordinates → cells). It wraps each model
 * object in a DTO that also carries its parent framework, taxonomy, table or domain. Most results
 * pass through LabelExtenstions.CreateCodeToConceptMap together with their source model object and
 * the shared map. Because the Map methods return lazy sequences, those calls run only while a
 * caller enumerates them.
 */
using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Concepts;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Reporting;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.DTO.Repository.Mapper;
using VELMELIN.DPM.Model;
using IConcept = VELMELIN.DPM.Model.Concepts.IConcept;
using DictionaryModels = VELMELIN.DPM.Model.Dictionary;
using DTOModels = VELMELIN.DPM.DTO.Model.Reporting;
using ModelModels = VELMELIN.DPM.Model.Reporting;

using System.Collections.Concurrent;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.DPM.DTO.Mapper;

/// <summary>
/// Stateless apart from the shared code-to-concept map; every public Map call re-walks the
/// container from scratch.
/// </summary>
public class Mapper : IMapper
{
	/// <summary>
	/// Source model for every mapping; it is read but never replaced.
	/// </summary>
	private readonly IDPMContainer _model;
	/// <summary>
	/// Handed to every CreateCodeToConceptMap call; a concurrent dictionary lets several mapped
	/// sequences be enumerated on different threads at once.
	/// </summary>
	private readonly ConcurrentDictionary<object, IConcept> _codeToConceptMap;

	public Mapper(IDPMContainer model)
	{
		_model = model;
		_codeToConceptMap = new ConcurrentDictionary<object, IConcept>();
	}

	/// <summary>
	/// Dispatch uses only typeof(T).Name, so the namespace of T is ignored. The casts succeed
	/// because each branch's sequence type implements IEnumerable of the requested interface. For
	/// ICurrencyMember, OfType keeps only currency members from the full member list. Distinct
	/// removes repeats using the DTO types' own equality; several branches can reach the same
	/// object along more than one path. Any other T throws NotImplementedException.
	/// </summary>
	public IEnumerable<T> Map<T>() where T : IDTOObject
	{
		switch (typeof(T).Name)
		{
			case "ITaxonomy":
				return (IEnumerable<T>)MapTaxonomies();
			case "IFramework":
				return (IEnumerable<T>)MapFrameworks();
			case "IModule":
				return (IEnumerable<T>)MapModules().Distinct();
			case "ITable":
				return (IEnumerable<T>)MapTables().Distinct();
			case "ICell":
				return (IEnumerable<T>)MapTableCells().Distinct();
			case "ITableGroup":
				return (IEnumerable<T>)MapTableGroups().Distinct();
			case "IAxis":
				return (IEnumerable<T>)MapAxes().Distinct();
			case "IOrdinate":
				return (IEnumerable<T>)MapOrdinates().Distinct();
			case "IOwner":
				return (IEnumerable<T>)MapOwners();
			case "IDomain":
				return (IEnumerable<T>)MapDomains();
			case "IDimension":
				return (IEnumerable<T>)MapDimensions();
			case "IMember":
				return (IEnumerable<T>)MapMembers().Distinct();
			case "ICurrencyMember":
				return (IEnumerable<T>)MapMembers().OfType<ICurrencyMember>().Distinct();
			case "IMetric":
				return (IEnumerable<T>)MapMetrics().Distinct();
			case "IHierarchy":
				return (IEnumerable<T>)MapHierarchies().Distinct();
			case "IHierarchyNode":
				return (IEnumerable<T>)MapHierarchyNodes().Distinct();
			case "IRelease":
				return (IEnumerable<T>)MapReleases().Distinct();
			default:
				throw new NotImplementedException($"No mapper available for mapping {typeof(T)}");
		}
	}

	/// <summary>
	/// Returns a fresh array of the code types on each call.
	/// </summary>
	public IEnumerable<Type> GetParentCodeTypes() => new[] { typeof(TaxonomyCode), typeof(FrameworkCode), typeof(OwnerCode), typeof(AxisCode), typeof(TableCode), typeof(DimensionCode), typeof(HierarchyCode), typeof(HierarchyNodeCode), typeof(MemberCode), typeof(DomainCode), typeof(ModuleCode), typeof(OrdinateCode), typeof(TableCellCode), typeof(TableGroupCode), typeof(ReleaseCode?) };

	/// <summary>
	/// Exposes the live map rather than a snapshot, so it grows as mapped sequences are enumerated.
	/// </summary>
	public IReadOnlyDictionary<object, IConcept> CodeToConceptMap => _codeToConceptMap;

	/// <summary>
	/// Owners are wrapped directly and, unlike most branches, are not passed to
	/// CreateCodeToConceptMap.
	/// </summary>
	private IEnumerable<IOwner> MapOwners() { foreach (var owner in _model.Dictionary.Owners) yield return new Owner(owner); }
	private IEnumerable<IDomain> MapDomains()
	{
		foreach (var domain in _model.Dictionary.Domains) yield return MapDomain(domain);
	}
	private IEnumerable<IDimension> MapDimensions() { foreach (var dimension in _model.Dictionary.Dimensions) yield return MapDimension(dimension); }

	/// <summary>
	/// Switch arms are tried top to bottom, so a domain matching more than one interface takes the
	/// first matching arm. A domain of any other kind throws ArgumentOutOfRangeException.
	/// </summary>
	private IDomain MapDomain(DictionaryModels.Domains.IDomain domain) => domain switch
	{
		DictionaryModels.Domains.IMetricDomain metricDomain => LabelExtenstions.CreateCodeToConceptMap(new MetricDomain(metricDomain), metricDomain, _codeToConceptMap),
		DictionaryModels.Domains.IExplicitDomain explicitDomain => LabelExtenstions.CreateCodeToConceptMap(new ExplicitDomain(explicitDomain), explicitDomain, _codeToConceptMap),
		DictionaryModels.Domains.ITypedDomain typedDomain => LabelExtenstions.CreateCodeToConceptMap(new TypedDomain(typedDomain), typedDomain, _codeToConceptMap),
		_ => throw new ArgumentOutOfRangeException()
	};

	/// <summary>
	/// Only explicit and typed dimensions are handled; any other implementation throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	private IDimension MapDimension(DictionaryModels.Dimensions.IDimension dimension) => dimension switch
	{
		DictionaryModels.Dimensions.IExplicitDimension explicitDimension => LabelExtenstions.CreateCodeToConceptMap(new ExplicitDimension(explicitDimension), explicitDimension, _codeToConceptMap),
		DictionaryModels.Dimensions.ITypedDimension typedDimension => LabelExtenstions.CreateCodeToConceptMap(new TypedDimension(typedDimension), typedDimension, _codeToConceptMap),
		_ => throw new ArgumentOutOfRangeException()
	};

	/// <summary>
	/// Only explicit domains have hierarchies; each Hierarchy DTO receives the explicit domain that
	/// owns it.
	/// </summary>
	private IEnumerable<IHierarchy> MapHierarchies() =>
		_model.Dictionary.Domains
			.Where(x => x is DictionaryModels.Domains.IExplicitDomain)
			.Cast<DictionaryModels.Domains.IExplicitDomain>()
			.SelectMany(domain => domain.Hierarchies, (domain, hierarchy) => LabelExtenstions.CreateCodeToConceptMap(new Hierarchy(hierarchy, domain), hierarchy, _codeToConceptMap));

	/// <summary>
	/// The final constructor argument is the explicit domain whose Members contain the node's
	/// member, which can differ from the domain owning the hierarchy. explicitDomains is a lazy
	/// query, so each Single call re-scans the domains. Single throws if no explicit domain, or
	/// more than one, contains that member.
	/// </summary>
	private IEnumerable<HierarchyNode> MapHierarchyNodes()
	{
		var explicitDomains = _model.Dictionary.Domains.OfType<DictionaryModels.Domains.IExplicitDomain>();
		return explicitDomains
			.SelectMany(domain => domain.Hierarchies, (domain, hierarchy) => new { domain, hierarchy })
			.SelectMany(p => FlattenHierarchyNodes(p.hierarchy.HierarchyNodes),
				(p, hierarchyNode) => LabelExtenstions.CreateCodeToConceptMap(new HierarchyNode(hierarchyNode, p.hierarchy, p.domain, explicitDomains.Single(x => x.Members.Contains(hierarchyNode.Member))), hierarchyNode, _codeToConceptMap));
	}

	/// <summary>
	/// Depth-first flattening of a node forest into a set, so a node reached twice appears once and
	/// the output order is not guaranteed. Example: roots A and B, where A has child C and C has
	/// child D, yield {A, B, C, D}.
	/// </summary>
	private IEnumerable<DictionaryModels.Domains.Hierarchies.IHierarchyNode> FlattenHierarchyNodes(IEnumerable<DictionaryModels.Domains.Hierarchies.IHierarchyNode> hierarchyNodes)
	{
		var hierarchyNodeSet = new HashSet<DictionaryModels.Domains.Hierarchies.IHierarchyNode>(hierarchyNodes);
		foreach (var hierarchyNode in hierarchyNodes)
			hierarchyNodeSet.UnionWith(FlattenHierarchyNodes(hierarchyNode.Children));
		return hierarchyNodeSet;
	}

	/// <summary>
	/// Covers members of explicit domains only; metric-domain members are mapped separately by
	/// MapMetrics.
	/// </summary>
	private IEnumerable<IMember> MapMembers() =>
		_model.Dictionary.Domains.Where(x => x is DictionaryModels.Domains.IExplicitDomain)
			.Cast<DictionaryModels.Domains.IExplicitDomain>()
			.SelectMany(domain => domain.Members, (domain, member) => MapMember(member));

	/// <summary>
	/// Metrics come from the single MetricDomain rather than from the Domains list.
	/// </summary>
	private IEnumerable<IMetric> MapMetrics() { foreach (var metric in _model.Dictionary.MetricDomain.Members) yield return MapMetric(metric); }
	/// <summary>
	/// The enumeration arm comes first so enumeration metrics become EnumerationMetric; every other
	/// non-null metric becomes a plain Metric.
	/// </summary>
	private IMetric MapMetric(DictionaryModels.Domains.Members.IMetric metric) => metric switch
	{
		DictionaryModels.Domains.Members.IEnumerationMetric enumerationMetric => LabelExtenstions.CreateCodeToConceptMap(new EnumerationMetric(enumerationMetric), enumerationMetric, _codeToConceptMap),
		not null => LabelExtenstions.CreateCodeToConceptMap(new Metric(metric), metric, _codeToConceptMap),
		_ => throw new ArgumentOutOfRangeException($"Can't map metric of type {metric.GetType()}")
	};

	/// <summary>
	/// Currency members are tested first and become CurrencyMember; every other non-null member
	/// becomes a plain Member.
	/// </summary>
	private IMember MapMember(DictionaryModels.Domains.Members.IMember member) => member switch
	{
		DictionaryModels.Domains.Members.ICurrencyMember currencyMember => LabelExtenstions.CreateCodeToConceptMap(new CurrencyMember(currencyMember), currencyMember, _codeToConceptMap),
		not null => LabelExtenstions.CreateCodeToConceptMap(new Member(member), member, _codeToConceptMap),
		_ => throw new ArgumentOutOfRangeException($"Can't map member of type {member.GetType()}")
	};

	/// <summary>
	/// Builds the list eagerly, collecting the release of every reporting and dictionary object
	/// that has one and skipping nulls. Many objects share a release, so the list holds repeats,
	/// which Map removes with Distinct. The release objects are not added to the code-to-concept
	/// map.
	/// </summary>
	private IEnumerable<IRelease> MapReleases()
	{
		var releases = new List<IRelease>();
		releases.AddRange(_model.ReportingRequirements.Frameworks.Where(x => x.Release != null).Select(x => new Release(x.Release)));
		releases.AddRange(_model.ReportingRequirements.Frameworks.SelectMany(x => x.Taxonomies).Where(x => x.Release != null).Select(x => new Release(x.Release)));
		releases.AddRange(_model.ReportingRequirements.Frameworks.SelectMany(x => x.Taxonomies).SelectMany(x => x.Modules).Where(x => x.Release != null).Select(x => new Release(x.Release)));
		releases.AddRange(_model.ReportingRequirements.Frameworks.SelectMany(x => x.Taxonomies).SelectMany(x => x.Modules).SelectMany(x => FlattenModuleTables(x)).Where(x => x.Release != null).Select(x => new Release(x.Release)));
		releases.AddRange(_model.ReportingRequirements.Frameworks.SelectMany(x => x.Taxonomies).SelectMany(x => x.Modules).SelectMany(x => FlattenModuleTables(x).Distinct()).Where(x => x.Release != null).Select(x => new Release(x.Release)));
		releases.AddRange(_model.ReportingRequirements.Frameworks.SelectMany(x => x.Taxonomies).SelectMany(x => x.Modules).SelectMany(x => FlattenModuleTables(x).Distinct()).SelectMany(x => x.TableComponents).SelectMany(x => GetOrdinates(x)).Where(x => x.Release != null).Select(x => new Release(x.Release)));
		releases.AddRange(_model.ReportingRequirements.Frameworks.SelectMany(x => x.Taxonomies).SelectMany(x => x.Modules).SelectMany(x => FlattenTableGroups(x.RootTableGroups)).Where(x => x.Release != null).Select(x => new Release(x.Release)));
		releases.AddRange(_model.ReportingRequirements.Frameworks.SelectMany(x => x.Taxonomies).SelectMany(x => x.Modules).SelectMany(x => FlattenModuleTables(x).Distinct()).SelectMany(x => x.TableComponents).Where(x => x.Release != null).Select(x => new Release(x.Release)));
		releases.AddRange(_model.Dictionary.Domains.Where(x => x.Release != null).Select(x => new Release(x.Release)));
		// The metric domain is a single object, so its release is added directly rather than
		// through a query.
		if (_model.Dictionary.MetricDomain.Release != null)
			releases.Add(new Release(_model.Dictionary.MetricDomain.Release));
		releases.AddRange(_model.Dictionary.Dimensions.Where(x => x.Release != null).Select(x => new Release(x.Release)));
		releases.AddRange(_model.Dictionary.Domains.OfType<
				DictionaryModels.Domains.IExplicitDomain>()
			.SelectMany(x => x.Hierarchies)
			.Where(x => x.Release != null)
			.Select(x => new Release(x.Release)));
		releases.AddRange(_model.Dictionary.Domains.OfType<
				DictionaryModels.Domains.IExplicitDomain>()
			.SelectMany(x => x.Hierarchies)
			.SelectMany(x => x.HierarchyNodes)
			.Where(x => x.Release != null)
			.Select(x => new Release(x.Release)));
		releases.AddRange(_model.Dictionary.Domains.OfType<
				DictionaryModels.Domains.IExplicitDomain>()
			.SelectMany(x => x.Members)
			.Where(x => x.Release != null)
			.Select(x => new Release(x.Release)));
		releases.AddRange(_model.Dictionary.MetricDomain.Members
			.Where(x => x.Release != null)
			.Select(x => new Release(x.Release)));
		
		// Each collected release is rebuilt from its ReleaseCode alone before it is returned.
		return releases.Select(x => new Release(x.ReleaseCode));
	}
	
	/// <summary>
	/// Each framework is mapped once, with no parent context.
	/// </summary>
	private IEnumerable<IFramework> MapFrameworks() => _model.ReportingRequirements.Frameworks.Select(x => LabelExtenstions.CreateCodeToConceptMap(new Framework(x), x, _codeToConceptMap));
	/// <summary>
	/// The result selector pairs each taxonomy with its framework so the DTO knows its parent.
	/// </summary>
	private IEnumerable<DTOModels.ITaxonomy> MapTaxonomies() => _model.ReportingRequirements.Frameworks
		.SelectMany(x => x.Taxonomies, (framework, taxonomy) => LabelExtenstions.CreateCodeToConceptMap(new Taxonomy(taxonomy, framework), taxonomy, _codeToConceptMap));
	/// <summary>
	/// Each Module DTO is built from its framework, taxonomy and module.
	/// </summary>
	private IEnumerable<DTOModels.IModule> MapModules() => _model.ReportingRequirements.Frameworks
		.SelectMany(framework => framework.Taxonomies, (framework, taxonomy) => (framework, taxonomy))
		.SelectMany(p => p.taxonomy.Modules,
			(p, module) => LabelExtenstions.CreateCodeToConceptMap(new Module(p.framework, p.taxonomy, module), module, _codeToConceptMap));

	/// <summary>
	/// Tables are flattened per module, so a table used by several modules appears once for each of
	/// them, and Map then applies Distinct.
	/// </summary>
	private IEnumerable<DTOModels.Tables.ITable> MapTables() => _model.ReportingRequirements.Frameworks
		.SelectMany(framework => framework.Taxonomies, (framework, taxonomy) => (framework, taxonomy))
		.SelectMany(p => p.taxonomy.Modules, (p, module) => (p, module))
		.SelectMany(p => FlattenModuleTables(p.module),
			(p, table) => LabelExtenstions.CreateCodeToConceptMap(new Table(table, p.p.taxonomy, p.p.framework), table, _codeToConceptMap));

	/// <summary>
	/// Builds one ModuleCode per framework/taxonomy/module triple, wrapped in an outer dictionary
	/// keyed by typeof(ModuleCode). Dictionary.Add throws ArgumentException if two triples produce
	/// equal ModuleCode keys. The table sequences are lazy Selects, so the TableCode objects are
	/// created each time a value is enumerated.
	/// </summary>
	public IReadOnlyDictionary<Type, IReadOnlyDictionary<IDTOCode, IEnumerable<TableCode>>> GetModuleToTableMap()
	{
		var moduleTableDictionary = new Dictionary<IDTOCode, IEnumerable<TableCode>>();
		var frameworkTaxonomyModules = _model.ReportingRequirements.Frameworks.SelectMany(
			framework => framework.Taxonomies,
			(framework, taxonomy) => (framework, taxonomy)).SelectMany(p => p.taxonomy.Modules, (p, module) => (p.framework, p.taxonomy, module));
		foreach (var (framework, taxonomy, module) in frameworkTaxonomyModules)
			moduleTableDictionary.Add(new ModuleCode(module, taxonomy, framework),
				FlattenModuleTables(module).Select(x => new TableCode(x, taxonomy, framework)));

		return new Dictionary<Type, IReadOnlyDictionary<IDTOCode, IEnumerable<TableCode>>>
		{
			{
				typeof(ModuleCode), moduleTableDictionary
			}
		};
	}

	/// <summary>
	/// Builds the ordinate-to-axis lookup eagerly, before any cell is created, and shares it with
	/// every Cell. Tables are deduplicated across all modules of a taxonomy, so each table's cells
	/// appear once per taxonomy. Cells are not added to the code-to-concept map.
	/// </summary>
	private IEnumerable<DTOModels.Tables.ICell> MapTableCells()
	{
		var ordinateAxisDictionary = OrdinateAxisMapper();

		return _model.ReportingRequirements.Frameworks
			.SelectMany(framework => framework.Taxonomies, (framework, taxonomy) => (framework, taxonomy))
			.SelectMany(p => p.taxonomy.Modules.SelectMany(x => FlattenModuleTables(x)).Distinct(),
				(p, table) => (p, table))
			.SelectMany(p => p.table.Cells,
				(p, tableCell) => new Cell(tableCell, ordinateAxisDictionary, p.table, p.p.taxonomy,
					p.p.framework));
	}

	/// <summary>
	/// Walks every table of the taxonomy once per module in that taxonomy, so the same
	/// ordinate/axis pair can come up more than once. TryAdd keeps the first axis recorded for an
	/// ordinate and ignores later ones instead of throwing.
	/// </summary>
	private IReadOnlyDictionary<ModelModels.Tables.IOrdinate, ModelModels.Tables.IAxis> OrdinateAxisMapper()
	{
		var ordinateAxisDictionary = new Dictionary<ModelModels.Tables.IOrdinate, ModelModels.Tables.IAxis>();
		foreach (var (axis, ordinate) in _model.ReportingRequirements.Frameworks
			.SelectMany(framework => framework.Taxonomies, (framework, taxonomy) => (framework, taxonomy))
			.SelectMany(p => p.taxonomy.Modules, (p, module) => (p, module))
			.SelectMany(p => p.p.taxonomy.Modules.SelectMany(x => FlattenModuleTables(x)).Distinct(), (p, table) => (p, table))
			.SelectMany(p => p.table.TableComponents, (p, axis) => (p, axis))
			.SelectMany(p => GetOrdinates(p.axis), (p, ordinate) => (p.axis, ordinate)))
			ordinateAxisDictionary.TryAdd(ordinate, axis);

		return ordinateAxisDictionary;
	}

	/// <summary>
	/// Includes nested groups at every depth, each tagged with its taxonomy and framework.
	/// </summary>
	private IEnumerable<DTOModels.Tables.ITableGroup> MapTableGroups() => _model.ReportingRequirements.Frameworks
		.SelectMany(framework => framework.Taxonomies, (framework, taxonomy) => (framework, taxonomy))
		.SelectMany(p => p.taxonomy.Modules, (p, module) => (p, module))
		.SelectMany(p => FlattenTableGroups(p.module.RootTableGroups),
			(p, tableGroup) => LabelExtenstions.CreateCodeToConceptMap(new TableGroup(tableGroup, p.p.taxonomy, p.p.framework), tableGroup, _codeToConceptMap));

	/// <summary>
	/// MapAxis already calls CreateCodeToConceptMap with the table as source, and its result goes
	/// through that call a second time here with the same table.
	/// </summary>
	private IEnumerable<DTOModels.Tables.IAxis> MapAxes() => _model.ReportingRequirements.Frameworks
		.SelectMany(framework => framework.Taxonomies, (framework, taxonomy) => (framework, taxonomy))
		.SelectMany(p => p.taxonomy.Modules, (p, module) => (p, module))
		.SelectMany(p => FlattenModuleTables(p.module),
			(p, table) => (p, table))
		.SelectMany(p => p.table.TableComponents,
			(p, axis) => LabelExtenstions.CreateCodeToConceptMap(MapAxis(axis, p.table, p.p.p.taxonomy, p.p.p.framework), p.table, _codeToConceptMap));

	/// <summary>
	/// Each Ordinate DTO receives the metric domain and its owning axis, table, taxonomy and
	/// framework; the tuple nesting explains the p.p.p.p path to the taxonomy.
	/// </summary>
	private IEnumerable<DTOModels.Tables.IOrdinate> MapOrdinates() => _model.ReportingRequirements.Frameworks
		.SelectMany(framework => framework.Taxonomies, (framework, taxonomy) => (framework, taxonomy))
		.SelectMany(p => p.taxonomy.Modules,
			(p, module) => (p, module))
		.SelectMany(p => FlattenModuleTables(p.module),
			(p, table) => (p, table))
		.SelectMany(p => p.table.TableComponents, (p, axis) => (p, axis))
		.SelectMany(p => GetOrdinates(p.axis),
			(p, ordinate) => LabelExtenstions.CreateCodeToConceptMap(new Ordinate(ordinate, _model.Dictionary.MetricDomain, p.axis, p.p.table, p.p.p.p.taxonomy, p.p.p.p.framework), ordinate, _codeToConceptMap));

	/// <summary>
	/// A closed axis holds an ordinate tree, which is flattened; open and semi-open axes expose a
	/// single ordinate, which is wrapped in a one-element array. Any other axis kind throws.
	/// </summary>
	private IEnumerable<ModelModels.Tables.IOrdinate> GetOrdinates(ModelModels.Tables.IAxis axis) => axis switch
	{
		ModelModels.Tables.IClosedAxis closedAxis => FlattenOrdinates(closedAxis.Ordinates),
		ModelModels.Tables.ISemiOpenAxis semiOpenAxis => new ModelModels.Tables.IOrdinate[] { semiOpenAxis.Ordinate },
		ModelModels.Tables.IOpenAxis openAxis => new ModelModels.Tables.IOrdinate[] { openAxis.Ordinate },
		_ => throw new ArgumentOutOfRangeException()
	};

	/// <summary>
	/// Open and semi-open axes also pass their IsOptional flag. The open arm is tested before the
	/// semi-open arm, so the first matching arm decides the DTO type.
	/// </summary>
	private DTOModels.Tables.IAxis MapAxis(ModelModels.Tables.IAxis axis, ModelModels.Tables.ITable table, ModelModels.ITaxonomy taxonomy, ModelModels.IFramework framework)
	{
		return axis switch
		{
			ModelModels.Tables.IClosedAxis closedAxis => LabelExtenstions.CreateCodeToConceptMap(new ClosedAxis(closedAxis, table, taxonomy, framework), table, _codeToConceptMap),
			ModelModels.Tables.IOpenAxis openAxis => LabelExtenstions.CreateCodeToConceptMap(new OpenAxis(openAxis, table, taxonomy, framework, openAxis.IsOptional), table, _codeToConceptMap),
			ModelModels.Tables.ISemiOpenAxis semiOpenAxis => LabelExtenstions.CreateCodeToConceptMap(new SemiOpenAxis(semiOpenAxis, table, taxonomy, framework, semiOpenAxis.IsOptional), table, _codeToConceptMap),
			_ => throw new ArgumentOutOfRangeException()
		};
	}

	/// <summary>
	/// Merges the tables found anywhere under the module's group tree with its root tables. The set
	/// keeps a table only once even if it is reachable both ways.
	/// </summary>
	private IEnumerable<ModelModels.Tables.ITable> FlattenModuleTables(ModelModels.IModule module)
	{
		var tableSet = new HashSet<ModelModels.Tables.ITable>();
		tableSet.UnionWith(FlattenTableGroupsToTables(module.RootTableGroups));
		tableSet.UnionWith(module.RootTables);
		return tableSet;
	}

	/// <summary>
	/// Unlike the set-based flatteners, this uses a list, so repeats are kept. Output lists the
	/// whole level first, then each subtree in turn. Example: roots R1 and R2, where R1 has child
	/// C1, give [R1, R2, C1].
	/// </summary>
	private IEnumerable<ModelModels.Tables.IOrdinate> FlattenOrdinates(IEnumerable<ModelModels.Tables.IOrdinate> ordinates)
	{
		var ordinateList = new List<ModelModels.Tables.IOrdinate>(ordinates);
		foreach (var ordinate in ordinates)
			ordinateList.AddRange(FlattenOrdinates(ordinate.ChildOrdinates));

		return ordinateList;
	}

	/// <summary>
	/// Collects only tables, gathering each group's direct tables and recursing into its nested
	/// groups; the groups themselves are not returned.
	/// </summary>
	private IEnumerable<ModelModels.Tables.ITable> FlattenTableGroupsToTables(IEnumerable<ModelModels.Tables.ITableGroup> tableGroups)
	{
		var tableSet = new HashSet<ModelModels.Tables.ITable>();
		foreach (var tableGroup in tableGroups)
		{
			tableSet.UnionWith(tableGroup.RootTables);
			tableSet.UnionWith(FlattenTableGroupsToTables(tableGroup.RootTableGroups));
		}

		return tableSet;
	}

	/// <summary>
	/// Returns the groups themselves at every depth, with duplicates removed by the set.
	/// </summary>
	private IEnumerable<ModelModels.Tables.ITableGroup> FlattenTableGroups(IEnumerable<ModelModels.Tables.ITableGroup> tableGroups)
	{
		var tableGroupSet = new HashSet<ModelModels.Tables.ITableGroup>(tableGroups);
		foreach (var tableGroup in tableGroups)
			tableGroupSet.UnionWith(FlattenTableGroups(tableGroup.RootTableGroups));
		return tableGroupSet;
	}
}

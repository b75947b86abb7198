/*
 * Attaches a hierarchy, an optional starting node, an inclusion flag and an explicit domain to a
 * wrapped metric; the domain is resolved only when Domain is first read.
 */
using System;
using VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.Model.Concepts;

namespace VELMELIN.DPM.Model.Dictionary.Domains.Members
{
	public sealed class EnumerationMetric : Metric, IEnumerationMetric
	{
		private readonly Lazy<IExplicitDomain> _domain;

		public EnumerationMetric(IHierarchy hierarchy, IHierarchyNode? hierarchyStartingNode,
								 Lazy<IExplicitDomain> domain, bool isStartingNodeIncluded,
								 IMetric member)
			: base(member)
		{
			Hierarchy = hierarchy;
			HierarchyStartingNode = hierarchyStartingNode;
			IsStartingNodeIncluded = isStartingNodeIncluded;
			_domain = domain;
		}

		/// <summary>
		/// Wraps an already-built domain in an initialized Lazy, so both constructors share one
		/// storage path.
		/// </summary>
		public EnumerationMetric(IHierarchy hierarchy, IHierarchyNode? hierarchyStartingNode,
								 IExplicitDomain domain, bool isStartingNodeIncluded,
								 IMetric member)
			: this(hierarchy, hierarchyStartingNode, new Lazy<IExplicitDomain>(domain), isStartingNodeIncluded,
				   member)
		{ }

		public IHierarchy Hierarchy { get; }
		public IHierarchyNode? HierarchyStartingNode { get; }
		/// <summary>
		/// The first read runs the lazy factory, so any exception it throws surfaces here rather
		/// than at construction.
		/// </summary>
		public IExplicitDomain Domain => _domain.Value;
		public bool IsStartingNodeIncluded { get; }
	}
}

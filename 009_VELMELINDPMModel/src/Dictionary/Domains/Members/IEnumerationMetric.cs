/*
 * Metric tied to an explicit domain and a hierarchy with a starting node and inclusion flag, the
 * same shape as the semi-open categorisation; Domain is redeclared to return IExplicitDomain.
 */
using System.Collections.Generic;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Dictionary.Domains;
using VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.Model.Enums;

namespace VELMELIN.DPM.Model.Dictionary.Domains.Members;

public interface IEnumerationMetric : IMetric
{
	IHierarchy Hierarchy { get; }
	IHierarchyNode HierarchyStartingNode { get; }
	new IExplicitDomain Domain { get; }
	bool IsStartingNodeIncluded { get; }
}

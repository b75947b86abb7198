/*
 * Categorisation of an explicit dimension through a hierarchy, starting at a given node that may
 * itself be included or excluded.
 */
using VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies;

namespace VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations;

public interface ISemiOpenCategorisation : ICategorisation
{
	IExplicitDimension ExplicitDimension { get; }
	IHierarchy Hierarchy { get; }
	IHierarchyNode HierarchyStartingNode { get; }
	bool IsStartingNodeIncluded { get; }
}

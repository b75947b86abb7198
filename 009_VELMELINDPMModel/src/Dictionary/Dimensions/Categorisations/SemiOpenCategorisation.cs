/*
 * Immutable semi-open categorisation made of an explicit dimension, a hierarchy, a starting node
 * and an inclusion flag; its constructor takes the dimension last, after the other three.
 */
using VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations;

public sealed class SemiOpenCategorisation : ExternalPropertiesProvider
	, ISemiOpenCategorisation
{
	public SemiOpenCategorisation(IHierarchy hierarchy, IHierarchyNode hierarchyStartingNode,
		bool isStartingNodeIncluded, IExplicitDimension explicitDimension)
	{
		Hierarchy = hierarchy;
		HierarchyStartingNode = hierarchyStartingNode;
		IsStartingNodeIncluded = isStartingNodeIncluded;
		ExplicitDimension = explicitDimension;
	}

	public IExplicitDimension ExplicitDimension { get; }

	public IHierarchy Hierarchy { get; }

	public IHierarchyNode HierarchyStartingNode { get; }

	public bool IsStartingNodeIncluded { get; }

	/// <summary>
	/// Prints only the dimension, so two instances that differ in hierarchy or starting node look
	/// the same.
	/// </summary>
	public override string ToString()
	{
		return ExplicitDimension.ToString();
	}
}

/*
 * Hierarchy concept with a string code, holding its nodes as a sequence.
 */
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies;

public interface IHierarchy : IConcept<string>
{
	IEnumerable<IHierarchyNode> HierarchyNodes { get; }
}

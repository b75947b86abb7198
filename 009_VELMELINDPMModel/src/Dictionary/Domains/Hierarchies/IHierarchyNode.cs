/*
 * Node of a hierarchy tree with a QName code, pointing to a member and to child nodes, with level,
 * order, two operators and an abstract flag.
 */
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies;

public interface IHierarchyNode : IConcept<QName>
{
	IEnumerable<IHierarchyNode> Children { get; }

	string ComparisonOperator { get; }

	string UnaryOperator { get; }

	bool IsAbstract { get; }

	int Level { get; }

	int Order { get; }

	IMember Member { get; }
}

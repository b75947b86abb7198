/*
 * Models a parenthesised sub-expression that wraps exactly one child and becomes its parent; the
 * two subclasses accept only boolean or only value nodes, so a bracket has the type of what it
 * encloses.
 */
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
	public class BracketsNode : Node
	{
		public BracketsNode(INode node)
		{
			this.Children = new List<INode>() { node };
			(node as Node).Parent = this;
		}

		public override Definition Definition => Definition.Brackets;

		public override IEnumerable<INode> Children { get; }

		public override string ToString()
		{
			// Single() relies on the one-item list built in the constructor.
			return "(" + Children.Single().ToString() + ")";
		}
	}

	public class BooleanBracketsNode : BracketsNode, IBooleanNode
	{
		public BooleanBracketsNode(IBooleanNode booleanNode)
			: base(booleanNode)
		{	

		}
	}

	public class ValueBracketsNode : BracketsNode, IValueNode
	{
		public ValueBracketsNode(IValueNode valueNode)
			: base(valueNode)
		{

		}
	}
}

/*
 * Boolean CheckFI function node over one variable: the constructor makes the variable's parent
 * this node, and the variable is its only child and prints inside CheckFI(...).
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;
using System.Collections.Generic;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
	public class CheckFINode : FunctionNode, IBooleanNode
	{
		public CheckFINode(IVariableNode variable)
		{
			(variable as Node).Parent = this;
			this.Variable = variable;		
		}

		public IVariableNode Variable { get; }
		
		public override Definition Definition => Definition.CheckFI;

		public override IEnumerable<INode> Children => new List<INode>() { Variable };

		public override string ToString()
		{
			return "CheckFI(" + Variable.ToString() + ")";
		}
	}
}

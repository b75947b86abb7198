/*
 * Models an absolute-value call as a numeric node; the constructor makes the node the parent of
 * its single argument, which is also its only child and prints inside Abs(...).
 */
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
	public class AbsNode: FunctionNode, INumericNode
	{
		public AbsNode(IValueNode argument)
		{
			(argument as Node).Parent = this;
			this.Argument = argument;
		}
	
		public IValueNode Argument { get; }
	
		public override Definition Definition => Definition.Abs;
	
		/// <summary>
		/// A new one-item list is built on every read.
		/// </summary>
		public override IEnumerable<INode> Children => new List<INode> { Argument };
	
		public override string ToString()
		{
			return $"Abs({Argument.ToString()})";
		}
	}
}

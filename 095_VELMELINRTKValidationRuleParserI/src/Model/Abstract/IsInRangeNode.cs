/*
 * Serializable base for boolean functions that test a variable against a numeric from and to
 * bound. All three operands become children with their Parent set to this node. Subclasses supply
 * the name used in the text form.
 */
using System;
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract
{
    [Serializable]
    public abstract class IsInRangeNode : FunctionNode, IBooleanNode
    {
        public IsInRangeNode(IVariableNode variable, INumericNode from, INumericNode to)
        {
            Variable = variable;
            From = from;
            To = to;
            (Variable as Node).Parent = this;
            (From as Node).Parent = this;
            (To as Node).Parent = this;
        }

        internal abstract string FunctionName { get; }

        public IVariableNode Variable { get; }
        public INumericNode From { get; }
        public INumericNode To { get; }

        public override IEnumerable<INode> Children =>
            new List<INode>() { Variable, From, To };

        public override string ToString()
        {
            // Renders as name(variable,from,to) using each child's own ToString. For example, a
            // subclass named F over v, 1 and 5 prints F(v,1,5).
            return FunctionName + "(" + Variable.ToString() + "," + From.ToString() + "," + To.ToString() + ")";
        }
    }
}

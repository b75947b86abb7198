/*
 * Extends that base with a variable node. The variable is re-parented to this node and reported as
 * the first child, before QName.
 */
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract
{
    public abstract class TyDimValWithVariableNode : TyDimValNode
    {
        public VariableNode Variable;

        public TyDimValWithVariableNode(VariableNode variable, IStringNode qname)
            : base(qname)
        {
            variable.Parent = this;
            Variable = variable;
        }

        public override IEnumerable<INode> Children => new List<INode> { Variable, QName };
    }
}

/*
 * Represents an IsinChecksum check on one value node, which becomes its parent-linked only child.
 * The node prints as IsinChecksum(arg).
 */
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class IsinChecksumNode : FunctionNode, IBooleanNode
    {
        /// <summary>
        /// Only the parent link of the argument changes here, and neither its type nor its value is
        /// checked.
        /// </summary>
        public IsinChecksumNode(IValueNode node)
        {
            (node as Node).Parent = this;
            Argument = node;
        }

        public IValueNode Argument { get; }

        public override Definition Definition => Definition.IsinChecksum;

        public override IEnumerable<INode> Children => new List<INode> {Argument};

        public override string ToString() => "IsinChecksum(" + Argument.ToString() + ")";
    }
}

/*
 * Represents a LeiChecksum check on one value node, which becomes its parent-linked only child.
 * The node prints as LeiChecksum(arg).
 */
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class LeiChecksumNode : FunctionNode, IBooleanNode
    {
        /// <summary>
        /// A non-Node argument makes the as-cast null, so the Parent assignment below throws.
        /// </summary>
        public LeiChecksumNode(IValueNode node)
        {
            (node as Node).Parent = this;
            Argument = node;
        }

        public IValueNode Argument { get; }

        public override IEnumerable<INode> Children => new List<INode> {Argument};

        public override Definition Definition => Definition.LeiChecksum;


        public override string ToString() => "LeiChecksum(" + Argument.ToString() + ")";
    }
}

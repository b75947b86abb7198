/*
 * Base for boolean nodes with two boolean operands. It sets itself as Parent of both operands and
 * reports them as children, left then right.
 */
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract
{
    public abstract class BiLogicalBoolNode : Node, IBooleanNode
    {
        public BiLogicalBoolNode(IBooleanNode left, IBooleanNode right)
        {
            (left as Node).Parent = (right as Node).Parent = this;

            LeftNode = left;
            RightNode = right;
        }

        public IBooleanNode LeftNode { get; }

        public IBooleanNode RightNode { get; }

        public override IEnumerable<INode> Children => new List<IBooleanNode> { LeftNode, RightNode };
    }
}

/*
 * Base for boolean nodes that compare two value operands. It sets itself as Parent of both
 * operands and reports them as children, left then right.
 */
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract
{
    public abstract class BiValueBoolNode : Node, IBooleanNode
    {
        public BiValueBoolNode(IValueNode left, IValueNode right)
        {
            (left as Node).Parent = (right as Node).Parent = this;

            LeftNode = left;
            RightNode = right;
        }

        public IValueNode LeftNode { get; }

        public IValueNode RightNode { get; }

        public override IEnumerable<INode> Children => new List<IValueNode> { LeftNode, RightNode };
    }
}

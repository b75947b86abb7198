/*
 * Division node over two value operands, passed unchanged to BiValueValueNode, tagged
 * Definition.Divide and printed in infix form.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    /// <summary>
    /// Divide: /
    /// </summary>
    public class DivideNode : BiValueValueNode
    {
        public DivideNode(IValueNode left, IValueNode right) : base(left, right) {}

        public override Definition Definition => Definition.Divide;

        public override string ToString()
        {
            // Each child prints through its own ToString, so nested operands render recursively
            // and no parentheses are added.
            return LeftNode + " / " + RightNode;
        }
    }
}

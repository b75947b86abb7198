/*
 * Greater-or-equal comparison of two value operands, handed to BiValueBoolNode, tagged
 * Definition.GreaterEqual and printed in infix form.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    /// <summary>
    /// Greater-Equal: &gt;=
    /// </summary>
    public class GreaterEqualNode : BiValueBoolNode
    {
        public GreaterEqualNode(IValueNode left, IValueNode right) : base(left, right) {}

        public override Definition Definition => Definition.GreaterEqual;

        public override string ToString()
        {
            // Children print recursively through their own ToString, and no parentheses are added
            // around nested operands.
            return LeftNode + " >= " + RightNode;
        }
    }
}

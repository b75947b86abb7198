/*
 * Less-or-equal comparison of two value operands via BiValueBoolNode, tagged Definition.LessEqual
 * and printed in infix form.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    /// <summary>
    /// Less-Equal: &lt;=
    /// </summary>
    public class LessEqualNode : BiValueBoolNode
    {
        public LessEqualNode(IValueNode left, IValueNode right) : base(left, right) {}

        public override Definition Definition => Definition.LessEqual;

        public override string ToString()
        {
            // Operands A and B print as "A <= B", each through its own ToString, so nesting
            // recurses.
            return LeftNode + " <= " + RightNode;
        }
    }
}

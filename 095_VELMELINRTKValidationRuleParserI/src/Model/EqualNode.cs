/*
 * Equality comparison between two value operands, handed to BiValueBoolNode, tagged
 * Definition.Equal and printed in infix form.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    /// <summary>
    /// Equal: =
    /// </summary>
    public class EqualNode : BiValueBoolNode
    {
        public EqualNode(IValueNode left, IValueNode right) : base(left, right) {}

        public override Definition Definition => Definition.Equal;

        public override string ToString()
        {
            // Uses a single "=", so operands A and B print as "A = B", each through its own
            // ToString.
            return LeftNode + " = " + RightNode;
        }
    }
}

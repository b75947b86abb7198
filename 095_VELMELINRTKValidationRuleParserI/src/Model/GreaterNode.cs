/*
 * Strict greater-than comparison of two value operands via BiValueBoolNode, tagged
 * Definition.Greater and printed as "left > right".
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    /// <summary>
    /// Greater: &gt;
    /// </summary>
    public class GreaterNode : BiValueBoolNode
    {
        public GreaterNode(IValueNode left, IValueNode right) : base(left, right) {}

        public override Definition Definition => Definition.Greater;

        public override string ToString()
        {
            // Operand nodes render through their own ToString, so a nested tree prints as flat
            // infix text.
            return LeftNode + " > " + RightNode;
        }
    }
}

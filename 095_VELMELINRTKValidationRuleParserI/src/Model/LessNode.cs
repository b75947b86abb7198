/*
 * Strict less-than comparison of two value operands via BiValueBoolNode, tagged Definition.Less
 * and printed in infix form.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    /// <summary>
    /// Less: &lt;
    /// </summary>
    public class LessNode : BiValueBoolNode
    {
        public LessNode(IValueNode left, IValueNode right) : base(left, right) {}

        public override Definition Definition => Definition.Less;

        public override string ToString()
        {
            // Nested operands recurse through their own ToString, with no parentheses added around
            // them.
            return LeftNode + " < " + RightNode;
        }
    }
}

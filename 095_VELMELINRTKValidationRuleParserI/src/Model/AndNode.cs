/*
 * Models a logical conjunction of two boolean operands in a parsed rule, giving its kind and a
 * readable infix text form.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    /// <summary>
    /// Logical And boolean node.
    /// </summary>
    public class AndNode : BiLogicalBoolNode
    {
        public AndNode(IBooleanNode left, IBooleanNode right) : base(left, right)
        {
        }

        public override Definition Definition => Definition.And;

        /// <summary>
        /// No parentheses are added here around either operand.
        /// </summary>
        public override string ToString() => LeftNode + " and " + RightNode;
    }
}

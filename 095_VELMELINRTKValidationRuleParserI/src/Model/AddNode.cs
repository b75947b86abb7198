/*
 * Models a binary addition of two value operands in a parsed rule, giving its kind and a readable
 * infix text form.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    /// <summary>
    /// Addition value node.
    /// </summary>
    public class AddNode : BiValueValueNode
    {
        public AddNode(IValueNode left, IValueNode right) : base(left, right)
        {
        }

        public override Definition Definition => Definition.Add;

        /// <summary>
        /// The text comes from each child's own ToString, joined with a plus sign.
        /// </summary>
        public override string ToString() => LeftNode + " + " + RightNode;
    }
}

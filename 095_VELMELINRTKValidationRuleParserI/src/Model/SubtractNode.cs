/*
 * Models subtraction of two value operands, tagged Definition.SUBTRACT and rendered back as infix
 * text.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    /// <summary>
    /// Provides the model required to parse: a - b
    /// </summary>
    public class SubtractNode :
        BiValueValueNode
    {
        #region Constructors

        /// <summary>
        /// The left operand is the minuend, so swapping the arguments changes both the result and
        /// the rendered text.
        /// </summary>
        public SubtractNode(IValueNode left, IValueNode right) :
            base(left, right)
        {
        }

        #endregion

        #region INode

        public override Definition Definition => Definition.SUBTRACT;

        #endregion

        #region Object Overrides

        /// <summary>
        /// No parentheses are added, so a nested right-hand SubtractNode b - c renders as a - b -
        /// c.
        /// </summary>
        public override string ToString() => $"{this.LeftNode} - {this.RightNode}";

        #endregion
    }
}

/*
 * Models an a != b test on two value operands. Definition.NOT_EQUAL tells other code the node
 * kind, and ToString rebuilds the expression text.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    /// <summary>
    /// Provides the model required to parse: a != b
    /// </summary>
    public class NotEqualNode :
        BiValueBoolNode
    {
        #region Constructors

        /// <summary>
        /// The operands are typed IValueNode, not IBooleanNode, so this node compares values rather
        /// than combining conditions.
        /// </summary>
        public NotEqualNode(IValueNode left, IValueNode right) :
            base(left, right)
        {
        }

        #endregion

        #region INode

        public override Definition Definition => Definition.NOT_EQUAL;

        #endregion

        #region Object Overrides

        /// <summary>
        /// If the operands render as x and 5, this gives x != 5.
        /// </summary>
        public override string ToString() => $"{this.LeftNode} != {this.RightNode}";

        #endregion
    }
}

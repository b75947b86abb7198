/*
 * Models a logical or of two boolean operands, marked Definition.OR and rendered back as infix
 * text.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    /// <summary>
    /// Provides the model required to parse: a or b
    /// </summary>
    public class OrNode :
        BiLogicalBoolNode
    {
        #region Constructors

        /// <summary>
        /// Both sides are typed IBooleanNode, so the constructor signature itself keeps plain value
        /// nodes out of an or.
        /// </summary>
        public OrNode(IBooleanNode left, IBooleanNode right) :
            base(left, right)
        {
        }     

        #endregion

        #region INode

        public override Definition Definition => Definition.OR;

        #endregion

        #region Object Overrides

        /// <summary>
        /// Operands rendered as p and q give p or q, with no parentheses added.
        /// </summary>
        public override string ToString() => $"{this.LeftNode} or {this.RightNode}";

        #endregion
    }
}

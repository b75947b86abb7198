/*
 * Models multiplication of two value operands, tagged Definition.MULTIPLY and rendered back to
 * infix text.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class MultiplyNode : BiValueValueNode
    {
        public MultiplyNode(IValueNode left, IValueNode right) : base(left, right)
        {
        }
 
        #region INode

        public override Definition Definition => Definition.MULTIPLY;
        
        #endregion

        #region Object Overrides

        /// <summary>
        /// Operands add no parentheses, so a SubtractNode a - b on the left renders as a - b * c.
        /// </summary>
        public override string ToString() => $"{this.LeftNode} * {this.RightNode}";
        
        #endregion
    }
}

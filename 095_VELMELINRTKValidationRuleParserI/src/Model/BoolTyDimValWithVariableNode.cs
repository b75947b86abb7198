/*
 * Pairs a variable with a string operand in a node that also implements IBooleanNode, so it can
 * stand wherever a boolean condition is expected.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class BoolTyDimValWithVariableNode : TyDimValWithVariableNode, IBooleanNode
    {
        public BoolTyDimValWithVariableNode(VariableNode variable, IStringNode qname) : base(variable, qname)
        {
            
        }

        public override Definition Definition => Definition.BoolTyDimValWithVariableNode;

        /// <summary>
        /// Prints in call form, with the variable first and QName second.
        /// </summary>
        public override string ToString() => "BoolTyDimVal(" + Variable + ", " + QName + ")";
    }
}

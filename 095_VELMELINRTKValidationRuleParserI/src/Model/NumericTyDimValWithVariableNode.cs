/*
 * Models a NumericTyDimVal call that pairs a variable with a QName string node. It is marked
 * INumericNode so numeric expressions can use it, and it shares the Variable and QName members of
 * TyDimValWithVariableNode.
 */
using System;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class NumericTyDimValWithVariableNode : TyDimValWithVariableNode, INumericNode
    {
        public NumericTyDimValWithVariableNode(VariableNode variable, IStringNode qname) : base(variable, qname)
        {
        }

        #region INode

        public override Definition Definition => Definition.NUMERIC_TYDIMVAL_WITH_VARIABLE;

        #endregion

        #region Object Overrides

        /// <summary>
        /// Operands rendering as v and [a:b] give NumericTyDimVal(v, [a:b]).
        /// </summary>
        public override string ToString() => $"NumericTyDimVal({this.Variable}, {this.QName})";

        #endregion

    }
}

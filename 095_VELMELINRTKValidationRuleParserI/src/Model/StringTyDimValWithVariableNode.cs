/*
 * Models a StringTyDimVal call that pairs a variable with a QName string node. It is marked
 * IStringNode, unlike the numeric variant, so it can stand where string operands are expected.
 */
using System;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class StringTyDimValWithVariableNode : TyDimValWithVariableNode, IStringNode
    {
        public StringTyDimValWithVariableNode(VariableNode variable, IStringNode qname) : base(variable, qname)
        {
        }


        #region INode

        public override Definition Definition => Definition.STRING_TYDIMVAL_WITH_VARIABLE;

        #endregion

        #region Object Overrides

        /// <summary>
        /// Operands rendering as v and [a:b] give StringTyDimVal(v, [a:b]).
        /// </summary>
        public override string ToString() => $"StringTyDimVal({this.Variable}, {this.QName})";

        #endregion
    }
}

/*
 * Extends the ExDimVal node with a leading variable argument. The base constructor runs first and
 * parents the qualified name, then this constructor parents the variable, and both forms report
 * the same ExDimVal definition.
 */
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class ExDimValWithVariableNode : ExDimValNode
    {
        public VariableNode Variable;

        public ExDimValWithVariableNode(VariableNode variable, IStringNode qname) : base(qname)
        {
            variable.Parent = this;
            Variable = variable;
        }

        /// <summary>
        /// Variable comes before QName, matching the printed order ExDimVal(variable, qname).
        /// </summary>
        public override IEnumerable<INode> Children => new List<INode> { Variable, QName };

        public override Definition Definition => Definition.ExDimVal;

        public override string ToString()
        {
            return "ExDimVal(" + Variable.ToString() +", "+ QName.ToString() + ")";
        }
    }
}

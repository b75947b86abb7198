/*
 * Represents an IsAnyCellReported call whose variable-node arguments go to the aggregating base.
 * It reports its definition and prints the arguments comma-joined inside IsAnyCellReported(...).
 */
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.Validation.RuleParser.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class IsAnyCellReportedNode : AggregatingFunctionNode, IBooleanNode
    {
        /// <summary>
        /// Accepts only VariableNode arguments, a narrower type than the value nodes that Count and
        /// Max take.
        /// </summary>
        public IsAnyCellReportedNode(IEnumerable<VariableNode> variables) : base(variables)
        {
        }

        public override Definition Definition => Definition.IsAnyCellReported;

        public override string ToString()
        {
            return "IsAnyCellReported(" + string.Join(",", Arguments.Select(a => a.ToString())) + ")";
        }
    }
}

/*
 * Builds the expression-tree node for a Sum function over a list of value arguments, which the
 * aggregating base class holds.
 */
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class SumNode : AggregatingFunctionNode, IValueNode
    {
        public SumNode(IEnumerable<IValueNode> arguments) : base(arguments)
        {

        }

        public override Definition Definition => Definition.Sum;

        public override string ToString()
        {
            // Arguments are joined by commas without spaces, so numeric arguments 1 and 2 render
            // as "Sum(1,2)".
            return $"Sum({string.Join(",", Arguments.Select(a => a.ToString()))})";
        }
    }
}

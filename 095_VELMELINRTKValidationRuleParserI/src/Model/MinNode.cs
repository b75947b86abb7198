/*
 * Builds the expression-tree node for a Min function over a list of value arguments, which the
 * aggregating base class holds.
 */
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class MinNode : AggregatingFunctionNode, IValueNode
    {
        public MinNode(IEnumerable<IValueNode> arguments) : base(arguments)
        {

        }

        public override Definition Definition => Definition.Min;

        public override string ToString()
        {
            // Arguments are joined by commas without spaces, so numeric arguments 1 and 2.5 render
            // as "Min(1,2.5)".
            return $"Min({string.Join(",", Arguments.Select(a => a.ToString()))})";
        }
    }
}

/*
 * Represents a Max call over any number of value arguments held by the aggregating base. It
 * reports the Max definition and prints as Max(a,b,...) with the arguments comma-joined.
 */
using System.Linq;
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class MaxNode : AggregatingFunctionNode, IValueNode
    {
        public MaxNode(IEnumerable<IValueNode> arguments) : base(arguments)
        {
        }

        public override Definition Definition => Definition.Max;

        public override string ToString()
        {
            return "Max(" + string.Join(",", Arguments.Select(a => a.ToString())) + ")";
        }
    }
}

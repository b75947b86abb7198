/*
 * Represents a Count call in a parsed rule tree: its value arguments go to the aggregating base,
 * the node reports the Count definition, and it prints as Count followed by the arguments
 * comma-joined in brackets.
 */
using System.Linq;
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class CountNode : AggregatingFunctionNode, IValueNode
    {
        public CountNode(IEnumerable<IValueNode> arguments) : base(arguments)
        {
        }

        public override Definition Definition => Definition.Count;

        public override string ToString()
        {
            return "Count(" + string.Join(",", Arguments.Select(a => a.ToString())) + ")";
        }
    }
}

/*
 * Closed-range check node that forwards the variable and both numeric bounds to IsInRangeNode
 * unchanged. It differs from the open-range variant only in its Definition and function name.
 */
using System.Linq;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    /// <summary>
    /// IsInClosedRange function isInClosedRange(variable,from,to)
    /// </summary>
    public class IsInClosedRangeNode : IsInRangeNode
    {
        public IsInClosedRangeNode(IVariableNode variable, INumericNode @from, INumericNode to)
            : base(variable, @from, to) {}

        public override Definition Definition => Definition.IsInClosedRange;

        /// <summary>
        /// The name is kept all lowercase, the same as the open-range variant's "isinopenrange".
        /// </summary>
        internal override string FunctionName => "isinclosedrange";
    }
}

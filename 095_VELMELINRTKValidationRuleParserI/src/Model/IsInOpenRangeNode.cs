/*
 * Open-range check node that hands the variable and its two numeric bounds unchanged to
 * IsInRangeNode. Only Definition.IsInOpenRange and the function name are set here.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    /// <summary>
    /// IsInOpenRange function isInOpenRange(variable,from,to)
    /// </summary>
    public class IsInOpenRangeNode : IsInRangeNode
    {
        public IsInOpenRangeNode(IVariableNode variable, INumericNode @from, INumericNode to)
            : base(variable, @from, to) {}

        public override Definition Definition => Definition.IsInOpenRange;

        /// <summary>
        /// The name is kept all lowercase, matching the closed-range variant's "isinclosedrange".
        /// </summary>
        internal override string FunctionName => "isinopenrange";
    }
}

using System.Collections.Generic;

namespace VELMELIN.RTK.Validation.RuleParser.Model
{
    /// <summary>
    /// A function over a list of values, such as Sum or Count, whose range variables can be
    /// expanded in place.
    /// </summary>
    public interface IAggregatingFunction
    {
        IEnumerable<IValueNode> Arguments { get; }

        void ReplaceRangeVariable(IVariableNode oldNode, IEnumerable<IVariableNode> expandedNodes);
    }
}

/*
 * Marker base grouping function-style nodes under Node, with no members of its own.
 */
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract
{
    public abstract class FunctionNode : Node
    {
    }
}

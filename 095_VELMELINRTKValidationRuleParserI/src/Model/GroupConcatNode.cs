/*
 * Represents a GroupConcat call. Its variable and separator go to the aggregating base as a
 * two-element argument array, variable first, and are also kept as typed properties.
 */
using VELMELIN.RTK.Validation.RuleParser.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class GroupConcatNode : AggregatingFunctionNode, IStringNode
    {
        public GroupConcatNode(IVariableNode variable, IStringNode separator) : base(new IValueNode[] { variable, separator })
        {
            Variable = variable;
            Separator = separator;
        }

        public IVariableNode Variable { get; }

        public IStringNode Separator { get; }

        public override Definition Definition => Definition.GroupConcat;

        public override string ToString()
        {
            // A variable printing as v and a separator printing as s give GroupConcat(v,s).
            return $"GroupConcat({Variable},{Separator})";
        }
    }
}

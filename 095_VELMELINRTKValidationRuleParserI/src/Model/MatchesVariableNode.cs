/*
 * Represents the Matches form whose input is a variable node, paired with a regex string node.
 * Both are parent-linked and listed as children, variable first.
 */
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class MatchesVariableNode : FunctionNode, IBooleanNode
    {
        public MatchesVariableNode(VariableNode var, IStringNode regex)
        {
            // VariableNode is a concrete Node, so its Parent is set directly, while the regex
            // needs an as-cast.
            var.Parent = this;
            (regex as Node).Parent = this;
            Variable = var;
            Regex = regex;
        }

        public VariableNode Variable { get; }

        public IStringNode Regex { get; }

        public override IEnumerable<INode> Children => new List<INode> {Variable, Regex};

        public override Definition Definition => Definition.Matches;

        public override string ToString() => "Matches(" + Variable.ToString() + ", " + Regex.ToString() + ")";
    }
}

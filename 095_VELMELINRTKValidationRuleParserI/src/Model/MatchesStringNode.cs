/*
 * Represents a Matches call that tests an input string node against a regular-expression string
 * node. Both are parent-linked children, with the input first.
 */
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class MatchesStringNode : FunctionNode, IBooleanNode
    {
        public MatchesStringNode(IStringNode str, IStringNode regex)
        {
            (str as Node).Parent = this;
            (regex as Node).Parent = this;
            InputString = str;
            Regex = regex;
        }

        public IStringNode InputString { get; }

        public IStringNode Regex { get; }

        public override IEnumerable<INode> Children => new List<INode> {InputString, Regex};

        /// <summary>
        /// Shares the Matches definition with MatchesVariableNode, so only the node type tells the
        /// two forms apart.
        /// </summary>
        public override Definition Definition => Definition.Matches;


        public override string ToString() => "Matches(" + InputString.ToString() + ", " + Regex.ToString() + ")";
    }
}

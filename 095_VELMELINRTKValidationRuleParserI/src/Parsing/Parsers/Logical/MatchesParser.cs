/*
 * Builds a match node from two arguments: the first is a variable or a value, and the second must
 * be a string. A variable as the first argument yields a MatchesVariableNode; anything else yields
 * a MatchesStringNode.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;
using System.Linq;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Logical
{
    internal class MatchesParser : FunctionParser, INodeParser
    {
        public MatchesParser(ParseTreeNode node)
            : base(node)
        {
        }

        public INode Parse()
        {
            EnsureArgCount(node, 2, 2);

            var arguments = GetArguments(node);

            var first = _factory.Resolve(arguments.First())
                                .Parse();

            // The value check is skipped for variables, so both variables and values pass this
            // step.
            if (first.Definition != Definition.VARIABLE)
                AssureValueDefinition(first, "First Matches() argument");

            // The variable case casts to the concrete VariableNode class rather than to an
            // interface; only the cast that fits the branch taken below is used.
            var variableNode = first as VariableNode;
            var stringNode = first as IStringNode;

            var lastArg = _factory.Resolve(arguments.Last())
                                  .Parse();

            // The second argument has to be a STRING definition whichever kind the first argument
            // is.
            AssureCorrectDefinition(lastArg, Definition.STRING, "Second Matches() argument");

            var regexNode = lastArg as IStringNode;

            if (first.Definition == Definition.VARIABLE)
                return new MatchesVariableNode(variableNode, regexNode);

            return new MatchesStringNode(stringNode, regexNode);
        }
    }
}

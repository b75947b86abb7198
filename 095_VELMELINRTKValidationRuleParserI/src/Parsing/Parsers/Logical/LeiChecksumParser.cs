/*
 * Builds a LeiChecksumNode from the one argument of a LeiChecksum call, after checking that the
 * argument parses to a value.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;
using System.Linq;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Logical
{
    internal class LeiChecksumParser : FunctionParser, INodeParser

    {
        public LeiChecksumParser(ParseTreeNode node)
            : base(node)
        {
        }

        public INode Parse()
        {
            EnsureArgCount(node, 1, 1);

            var argument = GetArguments(node).Single();
            // The factory returns the parser for the argument's subtree, and its Parse builds the
            // argument node, recursing into any nested calls.
            INodeParser valueParser = _factory.Resolve(argument);

            INode param = valueParser.Parse();
            AssureValueDefinition(param, "LeiChecksum() argument");

            return new LeiChecksumNode(param as IValueNode);

        }
    }
}

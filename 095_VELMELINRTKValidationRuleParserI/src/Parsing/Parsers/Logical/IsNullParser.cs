/*
 * Builds an IsNullNode from a call with exactly one argument, which must parse to a value node.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;
using System.Linq;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Logical
{
    internal class IsNullParser : FunctionParser, INodeParser
    {
        public IsNullParser(ParseTreeNode node) : base(node)
        {
        }

        public INode Parse()
        {
            EnsureArgCount(node, 1, 1);
            var args = GetArguments(node);
            var arg = args.Single();
            var parsedArg = _factory.Resolve(arg).Parse();
            // AssureValueDefinition both checks the argument and returns it typed as a value, so
            // no separate cast is needed.
            var value = AssureValueDefinition(parsedArg, "IsNull() argument");
            return new IsNullNode(value);
        }
    }
}

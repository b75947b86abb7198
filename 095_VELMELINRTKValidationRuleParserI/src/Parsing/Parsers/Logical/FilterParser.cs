/*
 * Builds a FilterNode from a two-argument call: a string expression first and a boolean condition
 * second, each parsed through the factory.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;
using System.Linq;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Logical
{
    internal class FilterParser : FunctionParser, INodeParser
    {
        public FilterParser(ParseTreeNode node) : base(node)
        {
        }

        public INode Parse()
        {
            EnsureArgCount(node, 2, 2);
            var args = GetArguments(node);
            // No definition check is made here; the as casts turn a result of another kind into
            // null instead of throwing.
            var variable = _factory.Resolve(args.First()).Parse() as IStringNode;
            var filter = _factory.Resolve(args.Last()).Parse() as IBooleanNode;
            return new FilterNode(variable, filter);
        }
    }
}

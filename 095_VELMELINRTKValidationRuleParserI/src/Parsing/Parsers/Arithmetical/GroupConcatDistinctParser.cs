/*
 * Wraps the one argument of a GroupConcatDistinct call in a GroupConcatDistinctNode, parsing it
 * through the parser the factory resolves for it.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;
using System.Linq;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Arithmetical
{
    internal class GroupConcatDistinctParser : FunctionParser, INodeParser
    {
        public GroupConcatDistinctParser(ParseTreeNode node)
            : base(node)
        {
        }

        public INode Parse()
        {
            EnsureArgCount(node, 1, 1);

            var argument = GetArguments(node).Single();

            var param = _factory.Resolve(argument)
                                .Parse();

            // No definition check is made here; the as cast passes null on when the argument is
            // not an IVariableNode.
            return new GroupConcatDistinctNode(param as IVariableNode);
        }
    }
}

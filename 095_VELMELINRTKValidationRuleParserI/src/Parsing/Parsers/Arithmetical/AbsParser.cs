/*
 * Turns an Abs function call in the parse tree into an AbsNode, resolving its one argument through
 * the factory and requiring that argument to be a value.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;
using System;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;
using System.Linq;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Arithmetical
{
    internal class AbsParser : FunctionParser, INodeParser

    {
        public AbsParser(ParseTreeNode node)
            : base(node)
        {
        }

        public INode Parse()
        {
            // One and one are passed as the bounds, and the Single call below also throws if
            // GetArguments yields anything but one item.
            EnsureArgCount(node, 1, 1);

            var argument = GetArguments(node).Single();

            var param = _factory.Resolve(argument)
                                .Parse();

            return new AbsNode(AssureValueDefinition(param, "Abs() argument"));
        }
    }
}

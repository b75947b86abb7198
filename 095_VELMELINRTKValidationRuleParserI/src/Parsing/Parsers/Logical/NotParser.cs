/*
 * Builds a NotNode from the one argument of a Not call, which must pass the boolean definition
 * check.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;
using System;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;
using System.Linq;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Logical
{
    internal class NotParser : FunctionParser, INodeParser

    {
        public NotParser(ParseTreeNode node)
            : base(node)
        {
        }

        public INode Parse()
        {
            // There is no EnsureArgCount call here; Single throws InvalidOperationException when
            // the call has no arguments or more than one.
            var argument = GetArguments(node).Single();

            var param = _factory.Resolve(argument)
                                .Parse();

            return new NotNode(AssureBoolDefinition(param, "Not() argument"));
        }
    }
}

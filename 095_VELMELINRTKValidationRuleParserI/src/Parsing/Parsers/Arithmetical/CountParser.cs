/*
 * Turns a Count call with any number of arguments into a CountNode that holds one value node per
 * argument, each built by the parser the factory resolves for it and checked as a value.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Arithmetical
{
    internal class CountParser : FunctionParser, INodeParser

    {
        public CountParser(ParseTreeNode node)
            : base(node)
        {
        }

        public INode Parse()
        {
            // Only one bound, 1, is passed here, unlike the fixed-count parsers that pass two.
            EnsureArgCount(node, 1);

            var arguments = GetArguments(node);
            var valueNodes = new List<IValueNode>();

            // Arguments are resolved, parsed and checked one at a time in written order, so
            // valueNodes keeps their source order.
            foreach (var argument in arguments)
            {
                var param = _factory.Resolve(argument)
                    .Parse();

                valueNodes.Add(AssureValueDefinition(param, "Count() parameter"));
            }

            return new CountNode(valueNodes);
        }
    }
}

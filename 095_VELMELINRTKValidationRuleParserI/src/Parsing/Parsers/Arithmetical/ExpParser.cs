/*
 * Builds an ExpNode from exactly three arguments, each parsed by the parser the factory resolves
 * for it and checked as a value.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;
using System.Linq;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Arithmetical
{
    internal class ExpParser : FunctionParser, INodeParser

    {
        public ExpParser(ParseTreeNode node)
            : base(node)
        {
        }

        public INode Parse()
        {
            EnsureArgCount(node, 3, 3);

            var arguments = GetArguments(node);

            // Select is deferred: the resolve, parse and value check for each argument run only
            // when ExpNode's sequence is enumerated, and again on every enumeration.
            var values = arguments.Select(x => AssureValueDefinition(_factory.Resolve(x)
                                                                .Parse(), "Exp() argument"));
            return new ExpNode(values);
        }
    }
}

/*
 * Builds an IsAnyCellReportedNode from a call whose arguments must each parse to a variable node,
 * collected in argument order.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;
using System.Collections.Generic;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Logical
{
    internal class IsAnyCellReportedParser : FunctionParser, INodeParser
    {
        public IsAnyCellReportedParser(ParseTreeNode node) : base(node)
        {
        }

        public INode Parse()
        {
            // Both the lower and upper limit are 1, so exactly one argument is accepted and the
            // list below always ends up with one entry.
            EnsureArgCount(node, 1, 1);
            var args = GetArguments(node);
            var vars = new List<VariableNode>();

            foreach (var arg in args)
            {
                INodeParser parser = _factory.Resolve(arg);
                INode argNode = parser.Parse();
                // Each argument is checked before it is cast and added, so the list never receives
                // a null from the cast.
                AssureCorrectDefinition(argNode, Definition.Variable, "IsAnyCellReported() function parameter");
                vars.Add(argNode as VariableNode);
            }

            return new IsAnyCellReportedNode(vars);
        }
    }
}

/*
 * Builds a CheckFINode from a call with exactly one argument, which must parse to a variable node.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;
using System.Linq;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Logical
{
    internal class CheckFIParser : FunctionParser, INodeParser
    {
        public CheckFIParser(ParseTreeNode node) : base(node)
        {
        }

        public INode Parse()
        {
            // Both the lower and upper limit are 1, so a call with zero or two arguments is
            // rejected before any argument is parsed.
            EnsureArgCount(node, 1, 1);
            var args = GetArguments(node);
            var argNode = args.Single();
            var parsedNode = _factory.Resolve(argNode).Parse();
            // The definition check runs before the cast, so the cast below is not reached with a
            // node of another kind.
            AssureCorrectDefinition(parsedNode, Definition.Variable, "CheckFI() argument");
            return new CheckFINode(parsedNode as VariableNode);
        }
    }
}

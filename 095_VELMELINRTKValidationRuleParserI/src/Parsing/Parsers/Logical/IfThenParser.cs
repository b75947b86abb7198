/*
 * Builds an IfThenNode from a conditional tree node whose condition and payload must both be
 * boolean expressions.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;
using System.Linq;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Logical
{
    internal class IfThenParser : Parsing.Parsers.Abstract.Parser, INodeParser
    {
        public IfThenParser(ParseTreeNode node) : base(node)
        {
        }

        public INode Parse()
        {
            // Only children 1 and 3 are read, so positions 0 and 2 are skipped and must not hold
            // the condition or the payload.
            var ifNode = node.ChildNodes.ElementAt(1);
            var thenNode = node.ChildNodes.ElementAt(3);

            var ifParsedNode = _factory.Resolve(ifNode).Parse();
            var thenParsedNode = _factory.Resolve(thenNode).Parse();

            // Both parts are parsed before either is checked, and each check carries its own label
            // in the error.
            var ifBool = AssureBoolDefinition(ifParsedNode, "If condition");
            var thenBool = AssureBoolDefinition(thenParsedNode, "Then payload");

            return new IfThenNode(ifBool, thenBool);
        }
    }
}

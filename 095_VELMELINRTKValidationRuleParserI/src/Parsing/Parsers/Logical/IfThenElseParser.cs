/*
 * Builds an IfThenElseNode from a conditional tree node whose condition and both branches must all
 * be boolean expressions.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;
using System.Linq;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Logical
{
    internal class IfThenElseParser : Parsing.Parsers.Abstract.Parser, INodeParser
    {
        public IfThenElseParser(ParseTreeNode node) : base(node)
        {
        }

        public INode Parse()
        {
            // Only the children at positions 1, 3 and 5 are read, so positions 0, 2 and 4 are
            // skipped and must not hold any of the three expressions.
            var ifNode = node.ChildNodes.ElementAt(1);
            var thenNode = node.ChildNodes.ElementAt(3);
            var elseNode = node.ChildNodes.ElementAt(5);

            // All three parts are parsed before any is checked, so a parse failure in the else
            // branch surfaces before a type error in the condition.
            var ifParsedNode = _factory.Resolve(ifNode).Parse();
            var thenParsedNode = _factory.Resolve(thenNode).Parse();
            var elseParsedNode = _factory.Resolve(elseNode).Parse();

            // Each check gets its own label, so an error names whether the condition or a branch
            // was not boolean.
            var ifBool = AssureBoolDefinition(ifParsedNode, "If condition");
            var thenBool = AssureBoolDefinition(thenParsedNode, "Then payload");
            var elseBool = AssureBoolDefinition(elseParsedNode, "Else payload");

            return new IfThenElseNode(ifBool, thenBool, elseBool);
        }
    }
}

/*
 * Builds an AndNode or OrNode from a two-operand logical tree node. Both operands are parsed
 * recursively through the factory and must be boolean, and the grammar node type of the term picks
 * which node is built.
 */
using VELMELIN.RTK.Validation.RuleParser.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using System;
using System.Linq;
using Irony.Parsing;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Logical
{
    internal class BiLogicalBoolParser : Parsing.Parsers.Abstract.Parser, INodeParser
    {
        public BiLogicalBoolParser(ParseTreeNode node) : base(node)
        {
        }

        public INode Parse()
        {
            // Only the first and last children are read as operands, so any child between them is
            // never parsed.
            var firstNode = node.ChildNodes.First();
            var secondNode = node.ChildNodes.Last();

            var firstParsedNode = _factory.Resolve(firstNode).Parse();
            var secondParsedNode = _factory.Resolve(secondNode).Parse();

            // Both operands are parsed before either is checked, so a parse error in the right
            // operand surfaces before a type error in the left one.
            var firstBool = AssureBoolDefinition(firstParsedNode, "Logical child");
            var secondBool = AssureBoolDefinition(secondParsedNode, "Logical child");

            // A term that is not an IGrammarNode becomes null through the cast and falls to the
            // default branch, as does any type other than And or Or.
            switch (node.Term as IGrammarNode)
            {
                case IGrammarNode grammarNode when grammarNode.GrammarNodeType == GrammarNodeType.And:
                    return new AndNode(firstBool, secondBool);
                case IGrammarNode grammarNode when grammarNode.GrammarNodeType == GrammarNodeType.Or:
                    return new OrNode(firstBool, secondBool);
                default:
                    throw new NotImplementedException();
            }
        }
    }
}

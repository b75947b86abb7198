/*
 * Builds a comparison node from a two-operand tree node. Both sides are parsed through the factory
 * and must be values, and the term's grammar node type picks one of six comparison nodes, each
 * returning a boolean result built from the two values.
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
    internal class BiValueBoolParser : Parsing.Parsers.Abstract.Parser, INodeParser
    {
        public BiValueBoolParser(ParseTreeNode node) : base(node)
        {
        }

        public INode Parse()
        {
            // The first and last children are the operands; any child between them is never
            // parsed.
            var firstNode = node.ChildNodes.First();
            var secondNode = node.ChildNodes.Last();

            var firstParsedNode = _factory.Resolve(firstNode).Parse();
            var secondParsedNode = _factory.Resolve(secondNode).Parse();

            // Both sides must be values rather than booleans, so comparing two boolean expressions
            // fails here with the "Value child" label.
            var firstValue = AssureValueDefinition(firstParsedNode, "Value child");
            var secondValue = AssureValueDefinition(secondParsedNode, "Value child");

            // Operand order is kept: a left side a and right side b under a Less term give
            // LessNode(a, b). A term that is not an IGrammarNode, or has another type, throws
            // NotImplementedException.
            switch (node.Term as IGrammarNode)
            {
                case IGrammarNode grammarNode when grammarNode.GrammarNodeType == GrammarNodeType.Less:
                    return new LessNode(firstValue, secondValue);
                case IGrammarNode grammarNode when grammarNode.GrammarNodeType == GrammarNodeType.LessOrEqual:
                    return new LessEqualNode(firstValue, secondValue);
                case IGrammarNode grammarNode when grammarNode.GrammarNodeType == GrammarNodeType.Greater:
                    return new GreaterNode(firstValue, secondValue);
                case IGrammarNode grammarNode when grammarNode.GrammarNodeType == GrammarNodeType.GreaterOrEqual:
                    return new GreaterEqualNode(firstValue, secondValue);
                case IGrammarNode grammarNode when grammarNode.GrammarNodeType == GrammarNodeType.Equal:
                    return new EqualNode(firstValue, secondValue);
                case IGrammarNode grammarNode when grammarNode.GrammarNodeType == GrammarNodeType.NotEqual:
                    return new NotEqualNode(firstValue, secondValue);
                default:
                    throw new NotImplementedException();
            }
        }
    }
}

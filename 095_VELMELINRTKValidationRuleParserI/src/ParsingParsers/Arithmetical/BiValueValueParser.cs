/*
 * Builds an arithmetic node from a two-operand tree node. Both sides are parsed through the
 * factory and must be values. The term's grammar node type picks Add, Subtract, Multiply or
 * Divide, and the result is itself a value that can nest inside further arithmetic or comparisons.
 */
using VELMELIN.RTK.Validation.RuleParser.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using System;
using System.Linq;
using Irony.Parsing;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.ParsingParsers.Arithmetical
{
    internal class BiValueValueParser : Parsing.Parsers.Abstract.Parser, INodeParser
    {
        public BiValueValueParser(ParseTreeNode node) : base(node)
        {
        }

        public INode Parse()
        {
            // The first and last children are the operands; any child between them, such as an
            // operator symbol, is never parsed.
            var firstNode = node.ChildNodes.First();
            var secondNode = node.ChildNodes.Last();

            var firstParsedNode = _factory.Resolve(firstNode).Parse();
            var secondParsedNode = _factory.Resolve(secondNode).Parse();

            // Both operands must be values, so a boolean expression on either side fails with the
            // "Value child" label.
            var firstValue = AssureValueDefinition(firstParsedNode, "Value child");
            var secondValue = AssureValueDefinition(secondParsedNode, "Value child");

            // Operand order is kept, which matters for Subtract and Divide: a and b under a
            // Subtract term give SubtractNode(a, b), not (b, a). A term that is not an
            // IGrammarNode, or has another type, throws NotImplementedException.
            switch (node.Term as IGrammarNode)
            {
                case IGrammarNode grammarNode when grammarNode.GrammarNodeType == GrammarNodeType.Add:
                    return new AddNode(firstValue, secondValue);
                case IGrammarNode grammarNode when grammarNode.GrammarNodeType == GrammarNodeType.Subtract:
                    return new SubtractNode(firstValue, secondValue);
                case IGrammarNode grammarNode when grammarNode.GrammarNodeType == GrammarNodeType.Multiply:
                    return new MultiplyNode(firstValue, secondValue);
                case IGrammarNode grammarNode when grammarNode.GrammarNodeType == GrammarNodeType.Divide:
                    return new DivideNode(firstValue, secondValue);
                default:
                    throw new NotImplementedException();
            }
        }
    }
}

/*
 * Unwraps a bracketed expression. GetChild walks down to the one grammar node inside the brackets,
 * the factory parses it, and the result is wrapped in a value or boolean brackets node according
 * to what it produced.
 */
using System.Linq;
using Irony.Parsing;
using VELMELIN.RTK.Validation.RuleParser.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Logical
{
    internal class BracketsParser : Parsing.Parsers.Abstract.Parser, INodeParser
    {
        public BracketsParser(ParseTreeNode node) : base(node)
        {
        }

        public INode Parse()
        {
            var child = GetChild(node);
            var parsedChild = _factory.Resolve(child).Parse();
            // The value case is tested first, so a node that implements both IValueNode and
            // IBooleanNode is wrapped as a value.
            switch (parsedChild)
            {
                case IValueNode valueNode: return new ValueBracketsNode(valueNode);
                case IBooleanNode booleanNode: return new BooleanBracketsNode(booleanNode);
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Returns the node itself once its term is a grammar node other than Brackets. Leaves
        /// whose term is not such a node give null, so bracket symbols drop out. Every other node
        /// is searched child by child, and Single demands exactly one non-null result, so brackets
        /// holding two expressions throw.
        /// </summary>
        ParseTreeNode GetChild(ParseTreeNode node)
        {
            switch (node.Term)
            {
                case IGrammarNode grammarNode when grammarNode.GrammarNodeType != GrammarNodeType.Brackets: 
                    return node;
            }

            if (!node.ChildNodes.Any())
                return null;

            var children = node.ChildNodes.Select(x => GetChild(x)).ToList();
            return children.Single(x => x != null);
        }
    }
}

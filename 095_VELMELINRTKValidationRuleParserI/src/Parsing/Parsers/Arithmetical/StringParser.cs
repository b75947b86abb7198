/*
 * Wraps a string token from the parse tree in a StringNode, taking the text straight from the
 * token.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;
using Parser = VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract.Parser;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Arithmetical
{
    internal class StringParser : Parser, INodeParser

    {
        public StringParser(ParseTreeNode node)
            : base(node)
        {
        }

        public INode Parse()
        {
            // The token's Text is used unchanged; unlike QNameParser, nothing is trimmed or
            // unescaped here.
            var text = node.Token.Text;

            return new StringNode(text);
        }
    }
}

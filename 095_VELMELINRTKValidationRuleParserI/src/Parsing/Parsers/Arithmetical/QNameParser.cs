/*
 * Turns a qualified-name token into a QNameNode that holds its text without the surrounding
 * brackets.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;
using Parser = VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract.Parser;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Arithmetical
{
    internal class QNameParser : Parser, INodeParser

    {
        public QNameParser(ParseTreeNode node)
            : base(node)
        {
        }

        public INode Parse()
        {
            var value = node.Token.Text;

            // Trim strips every leading and trailing '[' or ']', so "[[x]]" and "[x]" both become
            // "x"; brackets inside the text stay.
            value = value.Trim('[', ']');

            return new QNameNode(value);
        }
    }
}

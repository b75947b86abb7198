/*
 * Converts a numeric token's text into a NumericNode that holds a decimal.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;
using System;
using System.Globalization;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;
using Parser = VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract.Parser;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Arithmetical
{
    internal class NumericParser : Parser, INodeParser

    {
        public NumericParser(ParseTreeNode node)
            : base(node)
        {
        }

        public INode Parse()
        {
            var text = node.Token.Text;
            // The invariant culture makes '.' the decimal separator on any machine, so "12.5"
            // becomes 12.5m; text that is not a number throws FormatException, and text beyond
            // decimal's range throws OverflowException.
            var value = Convert.ToDecimal(text, CultureInfo.InvariantCulture);

            return new NumericNode(value);
        }
    }
}

/*
 * Builds an AccountingStandardNode for a call with no arguments; nothing from the tree is read
 * except for the argument-count check.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Arithmetical
{
    internal class AccountingStandardParser : FunctionParser, INodeParser

    {
        public AccountingStandardParser(ParseTreeNode node)
            : base(node)
        {
        }

        public INode Parse()
        {
            // Both bounds are zero, so this function takes no arguments.
            EnsureArgCount(node, 0, 0);

            return new AccountingStandardNode();
        }
    }
}

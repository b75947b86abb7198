/*
 * Terminal for the argument-free call AccountingStandard(); the parentheses are escaped in the
 * pattern so they match literally, tagged GrammarNodeType.AccountingStandard.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;

    public class AccountingStandardTerminal : RegexBasedTerminalGrammarNode
    {
        public AccountingStandardTerminal()
            : base(
                "AccountingStandardTerminal",
                "AccountingStandard\\(\\)",
                GrammarNodeType.AccountingStandard)
        {
        }
    }
}

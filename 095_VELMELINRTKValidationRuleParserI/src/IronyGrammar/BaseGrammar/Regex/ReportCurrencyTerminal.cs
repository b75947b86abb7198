/*
 * Terminal matching the literal call ReportCurrency() with escaped parentheses, tagged
 * GrammarNodeType.ReportCurrency; the pattern allows nothing between the parentheses.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;

    public class ReportCurrencyTerminal : RegexBasedTerminalGrammarNode
    {
        public ReportCurrencyTerminal()
            : base(
                "ReportCurrencyTerminal",
                "ReportCurrency\\(\\)",
                GrammarNodeType.ReportCurrency)
        {
        }
    }
}

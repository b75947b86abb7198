/*
 * Terminal matching the literal call ReportYear() with escaped parentheses, tagged
 * GrammarNodeType.ReportYear; the pattern allows nothing between the parentheses.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;

    public class ReportYearTerminal : RegexBasedTerminalGrammarNode
    {
        public ReportYearTerminal()
            : base(
                "ReportYearTerminal",
                "ReportYear\\(\\)",
                GrammarNodeType.ReportYear)
        {
        }
    }
}

/*
 * Terminal matching the literal call ReportDate() with escaped parentheses, tagged
 * GrammarNodeType.ReportDate; the pattern allows nothing between the parentheses.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;

    public class ReportDateTerminal : RegexBasedTerminalGrammarNode
    {
        public ReportDateTerminal()
            : base(
                "ReportDateTerminal",
                "ReportDate\\(\\)",
                GrammarNodeType.ReportDate)
        {
        }
    }
}

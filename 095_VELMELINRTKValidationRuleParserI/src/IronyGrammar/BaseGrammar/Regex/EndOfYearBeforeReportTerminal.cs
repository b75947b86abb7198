/*
 * Terminal matching the literal call EndOfYearBeforeReport() with escaped parentheses, tagged
 * GrammarNodeType.EndOfYearBeforeReport; one of the argument-free built-ins listed in
 * ValueNonTerminal.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;

    public class EndOfYearBeforeReportTerminal : RegexBasedTerminalGrammarNode
    {
        public EndOfYearBeforeReportTerminal()
            : base(
                "EndOfYearBeforeReportTerminal",
                "EndOfYearBeforeReport\\(\\)",
                GrammarNodeType.EndOfYearBeforeReport)
        {
        }
    }
}

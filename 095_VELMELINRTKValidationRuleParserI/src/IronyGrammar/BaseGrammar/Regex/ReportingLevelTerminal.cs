/*
 * Terminal matching the literal call ReportingLevel() with escaped parentheses, tagged
 * GrammarNodeType.ReportingLevel; the pattern allows nothing between the parentheses.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;

    public class ReportingLevelTerminal : RegexBasedTerminalGrammarNode
    {
        public ReportingLevelTerminal()
            : base(
                "ReportingLevelTerminal",
                "ReportingLevel\\(\\)",
                GrammarNodeType.ReportingLevel)
        {
        }
    }
}

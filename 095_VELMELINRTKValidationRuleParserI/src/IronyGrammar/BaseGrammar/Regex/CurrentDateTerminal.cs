/*
 * Terminal matching the literal text CurrentDate() with escaped parentheses, tagged
 * GrammarNodeType.CurrentDate; the pattern allows nothing between the parentheses.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;

    public class CurrentDateTerminal : RegexBasedTerminalGrammarNode
    {
        public CurrentDateTerminal()
            : base(
                "CurrentDateTerminal",
                "CurrentDate\\(\\)",
                GrammarNodeType.CurrentDate)
        {
        }
    }
}

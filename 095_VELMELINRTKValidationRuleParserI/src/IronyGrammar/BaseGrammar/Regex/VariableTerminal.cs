/*
 * Terminal for braced variable references: {, one or more characters other than }, then }, so
 * {Amount} matches but {} does not.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;

    public class VariableTerminal : RegexBasedTerminalGrammarNode
    {
        public VariableTerminal()
            : base(
                "VariableTerminal",
                "\\{[^\\}]+\\}",
                GrammarNodeType.Variable)
        {
        }
    }
}

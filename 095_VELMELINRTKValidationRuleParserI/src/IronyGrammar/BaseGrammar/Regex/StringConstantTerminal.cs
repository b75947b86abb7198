/*
 * Terminal for double-quoted text such as "abc"; the pattern includes both quotes and has no
 * escape, so a quote cannot appear inside.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;

    public class StringConstantTerminal : RegexBasedTerminalGrammarNode
    {
        public StringConstantTerminal()
            : base(
                "StringConstantTerminal",
                "\"[^\\\"]*\"",
                GrammarNodeType.StringConstant)
        {
        }
    }
}

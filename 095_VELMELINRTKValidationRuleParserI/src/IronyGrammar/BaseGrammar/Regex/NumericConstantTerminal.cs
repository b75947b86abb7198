/*
 * Terminal for numbers: optional leading minus, one or more digits, optional dot plus digits, so
 * -3.5 and 42 fit, while a leading plus or bare leading dot is outside the pattern.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;

    public class NumericConstantTerminal : RegexBasedTerminalGrammarNode
    {
        public NumericConstantTerminal()
            : base(
                "NumericConstantTerminal",
                "([-]{0,1}[0-9]+(\\.[0-9]+){0,1})",
                GrammarNodeType.NumericConstant)
        {
        }
    }
}

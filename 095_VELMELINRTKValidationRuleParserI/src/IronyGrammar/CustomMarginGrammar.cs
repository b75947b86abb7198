/*
 * Builds an Irony grammar whose root accepts a single value expression.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Helpers;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar
{
    public sealed class CustomMarginGrammar : Grammar
    {
        public CustomMarginGrammar() : base(false)
        {
            Root = new NonTerminal("CustomMarginGrammar");
            Root.Rule = new ValueNonTerminal(this);

            // Common registration runs only after Root and its rule exist. Every grammar here
            // follows this order.
            CommonGrammarHelper helper = new CommonGrammarHelper();
            helper.PerformCommonRegistration(this);
        }
    }
}

/*
 * Builds the Irony grammar for validation rules. The root is a logical expression whose operands
 * are value expressions, and shared registration is applied once the root is set.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Helpers;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar
{
    public class ValidationRuleGrammar : Grammar
    {
        public ValidationRuleGrammar() : base(false)
        {
            Root = new NonTerminal(nameof(ValidationRuleGrammar));
            Root.Rule = new LogicalNonTerminal(this, new ValueNonTerminal(this));

            CommonGrammarHelper helper = new CommonGrammarHelper();
            helper.PerformCommonRegistration(this);
        }
    }
}

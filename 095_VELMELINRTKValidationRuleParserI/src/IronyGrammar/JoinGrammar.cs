/*
 * Builds an Irony grammar whose root is a logical expression over value expressions, then applies
 * the shared registration.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Helpers;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar
{
    public class JoinGrammar : Grammar
    {
        public JoinGrammar() : base(false)
        {
            Root = new NonTerminal("JoinGrammar");
            // This has the same rule shape as the validation rule grammar: a fresh value node
            // feeds a fresh logical node.
            Root.Rule = new LogicalNonTerminal(this, new ValueNonTerminal(this));

            CommonGrammarHelper helper = new CommonGrammarHelper();
            helper.PerformCommonRegistration(this);
        }
    }
}

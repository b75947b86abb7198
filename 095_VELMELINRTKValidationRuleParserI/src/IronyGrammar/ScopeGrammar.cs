/*
 * Builds an Irony grammar whose root is a single scope expression over variables.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Other;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Helpers;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar
{
    public class ScopeGrammar : Grammar
    {
        public ScopeGrammar() : base(false)
        {
            //Basic
            ValueNonTerminal value = new ValueNonTerminal(this);

            // The value node is built only to reach its VariableTerminal. The scope rule therefore
            // shares that variable terminal, while the value node itself never becomes part of
            // Root.
            ScopeNonTerminal expression = new ScopeNonTerminal(this, value.VariableTerminal);
            Root = new NonTerminal(nameof(ScopeGrammar));
            Root.Rule = expression;

            //Common grammar
            CommonGrammarHelper helper = new CommonGrammarHelper();
            helper.PerformCommonRegistration(this);
        }
    }
}

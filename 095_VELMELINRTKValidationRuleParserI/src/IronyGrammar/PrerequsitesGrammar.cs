/*
 * Builds an Irony grammar for prerequisite expressions made of check nodes over variables. These
 * are combined with and/or and can be grouped by brackets. Shared registration is applied last.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Logical;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Helpers;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Operators.Logical;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar
{
    public class PrerequsitesGrammar : Grammar
    {
        public PrerequsitesGrammar() : base(false)
        {
            CheckFINonTerminal checkFI = new CheckFINonTerminal(this, new VariableTerminal());
            NonTerminal expression = new NonTerminal("Prerequisites");

            // Unlike the filter grammar, both operands recurse into this rule and bracketed groups
            // are allowed. For example, (c1 or c2) and c3 parses with the bracket group as one
            // operand.
            expression.Rule = checkFI | new AndOperator(expression, expression) | new OrOperator(expression, expression) | new BracketsNonTerminal(expression);
            Root = new NonTerminal(nameof(PrerequsitesGrammar));
            Root.Rule = expression;

            CommonGrammarHelper helper = new CommonGrammarHelper();
            helper.PerformCommonRegistration(this);
        }
    }
}

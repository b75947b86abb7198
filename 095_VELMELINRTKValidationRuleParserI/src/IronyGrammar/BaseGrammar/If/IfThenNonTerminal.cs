/*
 * Builds the conditional production without an alternative branch, if condition then branch;
 * LogicalNonTerminal passes itself for both operands, so either may be any logical expression.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.If
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
    using global::Irony.Parsing;

    public class IfThenNonTerminal : NonTerminalGrammarNode
    {
        public IfThenNonTerminal(NonTerminal ifLogicalExpression, NonTerminal thenLogicalExpression)
            : base("IfThenNonTerminal", GrammarNodeType.IfThen)
        {
            Rule = "if" + ifLogicalExpression + "then" + thenLogicalExpression;
        }
    }
}

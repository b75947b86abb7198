/*
 * Builds the full conditional production: the keyword if, a condition, then, one branch, else,
 * another branch, with all three operands supplied by the caller.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.If
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
    using global::Irony.Parsing;

    public class IfThenElseNonTerminal : NonTerminalGrammarNode
    {
        public IfThenElseNonTerminal(
            NonTerminal ifLogicalExpression,
            NonTerminal thenLogicalExpression,
            NonTerminal elseLogicalExpression)
            : base("IfThenElseNonTerminal", GrammarNodeType.IfThenElse)
        {
            // Adding strings to terms makes Irony treat the strings as keywords, so the whole line
            // forms one ordered sequence.
            Rule = "if" + ifLogicalExpression + "then" + thenLogicalExpression + "else" + elseLogicalExpression;
        }
    }
}

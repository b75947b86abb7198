/*
 * Production for subtraction, left - right, tagged GrammarNodeType.Subtract; as with the other
 * arithmetic operators, the caller decides which nonterminals may stand on each side.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Operators.Arithmetical
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
    using global::Irony.Parsing;

    public class SubtractOperator : BinaryOperator
    {
        public SubtractOperator(NonTerminal leftExpression, NonTerminal rightExpression)
            : base("SubtractOperator", "-", leftExpression, rightExpression, GrammarNodeType.Subtract)
        {
        }
    }
}

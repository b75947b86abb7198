/*
 * Production for left >= right, tagged GrammarNodeType.GreaterOrEqual; the two-character symbol is
 * a single keyword, and LogicalNonTerminal supplies value operands on both sides.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Operators.Logical
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
    using global::Irony.Parsing;

    public class GreaterOrEqualOperator : BinaryOperator
    {
        public GreaterOrEqualOperator(NonTerminal leftExpression, NonTerminal rightExpression)
            : base("GreaterOrEqualOperator", ">=", leftExpression, rightExpression, GrammarNodeType.GreaterOrEqual)
        {
        }
    }
}

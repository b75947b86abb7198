/*
 * Production for left <= right, tagged GrammarNodeType.LessOrEqual; the two-character symbol is a
 * single keyword, and LogicalNonTerminal supplies value operands on both sides.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Operators.Logical
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
    using global::Irony.Parsing;

    public class LessOrEqualOperator : BinaryOperator
    {
        public LessOrEqualOperator(NonTerminal leftExpression, NonTerminal rightExpression)
            : base("LessOrEqualOperator", "<=", leftExpression, rightExpression, GrammarNodeType.LessOrEqual)
        {
        }
    }
}

/*
 * Production for inequality, left != right, tagged GrammarNodeType.NotEqual; LogicalNonTerminal
 * gives it value operands, such as {a} != "x".
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Operators.Logical
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
    using global::Irony.Parsing;

    public class NotEqualOperator : BinaryOperator
    {
        public NotEqualOperator(NonTerminal leftExpression, NonTerminal rightExpression)
            : base("NotEqualOperator", "!=", leftExpression, rightExpression, GrammarNodeType.NotEqual)
        {
        }
    }
}

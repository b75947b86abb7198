/*
 * Production for conjunction, left and right, tagged GrammarNodeType.And; LogicalNonTerminal gives
 * it logical operands, such as two comparisons.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Operators.Logical
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
    using global::Irony.Parsing;

    public class AndOperator : BinaryOperator
    {
        public AndOperator(NonTerminal leftExpression, NonTerminal rightExpression)
            : base("AndOperator", "and", leftExpression, rightExpression, GrammarNodeType.And)
        {
        }
    }
}

/*
 * Production for disjunction, left or right, tagged GrammarNodeType.Or; LogicalNonTerminal gives
 * it logical operands, so either side may be a comparison or a check.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Operators.Logical
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
    using global::Irony.Parsing;

    public class OrOperator : BinaryOperator
    {
        public OrOperator(NonTerminal leftExpression, NonTerminal rightExpression)
            : base("OrOperator", "or", leftExpression, rightExpression, GrammarNodeType.Or)
        {
        }
    }
}

/*
 * Production for strict comparison, left < right, tagged GrammarNodeType.Less; LogicalNonTerminal
 * gives both sides value operands, e.g. {a} < 100.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Operators.Logical
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
    using global::Irony.Parsing;

    public class LessOperator : BinaryOperator
    {
        public LessOperator(NonTerminal leftExpression, NonTerminal rightExpression)
            : base("LessOperator", "<", leftExpression, rightExpression, GrammarNodeType.Less)
        {
        }
    }
}

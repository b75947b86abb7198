/*
 * Production for multiplication, left * right, tagged GrammarNodeType.Multiply; operands are
 * whatever nonterminals the caller passes, such as {a} * 100 in value expressions.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Operators.Arithmetical
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
    using global::Irony.Parsing;

    public class MultiplyOperator : BinaryOperator
    {
        public MultiplyOperator(NonTerminal leftExpression, NonTerminal rightExpression)
            : base("MultiplyOperator", "*", leftExpression, rightExpression, GrammarNodeType.Multiply)
        {
        }
    }
}

/*
 * Production for strict comparison, left > right, tagged GrammarNodeType.Greater;
 * LogicalNonTerminal gives both sides value operands, e.g. {a} > 0.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Operators.Logical
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
    using global::Irony.Parsing;

    public class GreaterOperator : BinaryOperator
    {
        public GreaterOperator(NonTerminal leftExpression, NonTerminal rightExpression)
            : base("GreaterOperator", ">", leftExpression, rightExpression, GrammarNodeType.Greater)
        {
        }
    }
}

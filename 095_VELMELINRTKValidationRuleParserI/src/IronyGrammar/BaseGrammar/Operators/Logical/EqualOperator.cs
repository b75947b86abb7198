/*
 * Production for equality, left = right, tagged GrammarNodeType.Equal; LogicalNonTerminal uses
 * value operands, and ValueNonTerminal also passes one to MapNonTerminal.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Operators.Logical
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
    using global::Irony.Parsing;

    public class EqualOperator : BinaryOperator
    {
        public EqualOperator(NonTerminal leftExpression, NonTerminal rightExpression)
            : base("EqualOperator", "=", leftExpression, rightExpression, GrammarNodeType.Equal)
        {
        }
    }
}

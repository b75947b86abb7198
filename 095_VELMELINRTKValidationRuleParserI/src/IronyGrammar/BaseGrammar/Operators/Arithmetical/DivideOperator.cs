/*
 * Production for division, left / right, tagged GrammarNodeType.Divide; both operands come from
 * the caller, which in ValueNonTerminal is the value expression itself.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Operators.Arithmetical
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
    using global::Irony.Parsing;

    public class DivideOperator : BinaryOperator
    {
        public DivideOperator(NonTerminal leftExpression, NonTerminal rightExpression)
            : base("DivideOperator", "/", leftExpression, rightExpression, GrammarNodeType.Divide)
        {
        }
    }
}

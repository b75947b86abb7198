/*
 * Production for addition, left + right, tagged GrammarNodeType.Add; ValueNonTerminal passes
 * itself for both sides, so {a} + 2 and nested sums both match.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Operators.Arithmetical
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
    using global::Irony.Parsing;

    public class AddOperator : BinaryOperator
    {
        public AddOperator(NonTerminal leftExpression, NonTerminal rightExpression)
            : base("AddOperator", "+", leftExpression, rightExpression, GrammarNodeType.Add)
        {
        }
    }
}

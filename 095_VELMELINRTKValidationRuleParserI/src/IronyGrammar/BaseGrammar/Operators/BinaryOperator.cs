/*
 * Shared base for every two-operand operator production: subclasses pass a node name, the operator
 * symbol, a GrammarNodeType and the two operand nonterminals.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Operators
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
    using global::Irony.Parsing;

    public abstract class BinaryOperator : NonTerminalGrammarNode
    {
        public BinaryOperator(
            string name,
            string @operator,
            NonTerminal leftExpression,
            NonTerminal rightExpression,
            GrammarNodeType grammarNodeType)
            : base(name, grammarNodeType)
        {
            // Builds left, symbol, right as one sequence, so with >= and value operands it matches
            // {a} >= 5.
            Rule = leftExpression + @operator + rightExpression;
        }
    }
}

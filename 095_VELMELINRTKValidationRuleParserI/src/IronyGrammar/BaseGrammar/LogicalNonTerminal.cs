/*
 * Defines the recursive grammar for true-or-false expressions in validation rules. The constructor
 * gathers every logical form into one transient alternative: conditionals and and/or over further
 * logical expressions, comparisons over values from the supplied ValueNonTerminal, checking
 * functions, negation and pattern matching. That alternative may also appear wrapped in brackets.
 * The ValueNonTerminal must already be built, since its shared terminals and nonterminals are read
 * here.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Logical;
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.If;
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Operators.Logical;
    using global::Irony.Parsing;

    public class LogicalNonTerminal : NonTerminalGrammarNode
    {
        public LogicalNonTerminal(Grammar grammar, ValueNonTerminal valueNonTerminal)
            : base("LogicalNonTerminal", GrammarNodeType.NaN)
        {
            // The inner alternative is marked transient so Irony drops it from the parse tree and
            // keeps only the chosen child, such as an AndOperator node.
            var logicalExpressionNonTerm = new NonTerminal("logicalExpression");
            logicalExpressionNonTerm.Flags = logicalExpressionNonTerm.Flags | TermFlags.IsTransient;
            // Logical forms recurse through this, while comparisons take value operands; for
            // example {a} > 0 and {b} = 1 matches AndOperator whose two sides are a
            // GreaterOperator and an EqualOperator on values.
            logicalExpressionNonTerm.Rule
                = new IfThenElseNonTerminal(this, this, this)
                | new IfThenNonTerminal(this, this)
                | new AndOperator(this, this)
                | new OrOperator(this, this)
                | new EqualOperator(valueNonTerminal, valueNonTerminal)
                | new NotEqualOperator(valueNonTerminal, valueNonTerminal)
                | new GreaterOperator(valueNonTerminal, valueNonTerminal)
                | new GreaterOrEqualOperator(valueNonTerminal, valueNonTerminal)
                | new LessOperator(valueNonTerminal, valueNonTerminal)
                | new LessOrEqualOperator(valueNonTerminal, valueNonTerminal)
                | new CheckFINonTerminal(grammar, valueNonTerminal.VariableTerminal)
                | new IsAnyCellReportedNonTerminal(grammar, valueNonTerminal.VariableTerminal)
                | new IsinChecksumNonTerminal(grammar, valueNonTerminal.VariableTerminal, valueNonTerminal.StringTyDimValNonTerminal, valueNonTerminal.SubstringNonTerminal)
                | new IsNullNonTerminal(grammar, valueNonTerminal.VariableTerminal, valueNonTerminal.StringTyDimValNonTerminal, valueNonTerminal.ExDimValNonTerminal, valueNonTerminal.NumericTyDimValNonTerminal)
                | new LeiChecksumNonTerminal(grammar, valueNonTerminal.VariableTerminal, valueNonTerminal.StringTyDimValNonTerminal, valueNonTerminal.SubstringNonTerminal)
                | new IsInClosedRangeNonTerminal(grammar, valueNonTerminal.VariableTerminal, valueNonTerminal.NumericConstantTerminal)
                | new IsInOpenRangeNonTerminal(grammar, valueNonTerminal.VariableTerminal, valueNonTerminal.NumericConstantTerminal)
                | new NotNonTerminal(grammar, this)
                | new MatchesNonTerminal(grammar, valueNonTerminal, valueNonTerminal.StringConstantTerminal);
            Rule = logicalExpressionNonTerm | new BracketsNonTerminal(this);

            // Transient here too, so the tree shows the matched operator or function rather than a
            // LogicalNonTerminal wrapper.
            Flags |= TermFlags.IsTransient;
        }
    }
}

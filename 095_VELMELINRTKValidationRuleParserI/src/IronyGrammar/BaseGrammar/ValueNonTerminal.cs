/*
 * Defines the recursive grammar for values in validation rules: arithmetic, variables, bracketed
 * names, constants, dimension lookups, numeric and string functions, report built-ins and grouping
 * functions. The constructor first creates terminals and helper nonterminals, then joins every
 * value form into one transient alternative that may also appear in brackets. Properties expose
 * the helper instances so LogicalNonTerminal builds its comparisons and checks from the same term
 * objects.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Arithmetical;
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Operators.Arithmetical;
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Operators.Logical;
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex;
    using global::Irony.Parsing;

    public class ValueNonTerminal : NonTerminalGrammarNode
    {
        public ValueNonTerminal(Grammar grammar)
            : base("ValueNonTerminal", GrammarNodeType.NaN)
        {
            // Terminals are created before the nonterminals that take them, since each constructor
            // below receives them as arguments.
            VariableTerminal = new VariableTerminal();
            StringConstantTerminal = new StringConstantTerminal();
            NumericConstantTerminal = new NumericConstantTerminal();
            StringTyDimValNonTerminal = new StringTyDimValNonTerminal(grammar, VariableTerminal, StringConstantTerminal);
            ExDimValNonTerminal = new ExDimValNonTerminal(grammar, VariableTerminal, StringConstantTerminal);
            NumericTyDimValNonTerminal = new NumericTyDimValNonTerminal(grammar, VariableTerminal, StringConstantTerminal);
            // Substring and CreateDate receive this, so their rules can refer back to any value
            // expression, including nested calls.
            SubstringNonTerminal = new SubstringNonTerminal(grammar, this, NumericConstantTerminal);
            CreateDateNonTerminal = new CreateDateNonTerminal(grammar, this);
            // Transient like its logical counterpart, so the parse tree keeps the chosen form, for
            // example an AddOperator, rather than a wrapper node.
            var valueExpressionNonTerm = new NonTerminal("valueExpression");
            valueExpressionNonTerm.Flags = valueExpressionNonTerm.Flags | TermFlags.IsTransient;
            // Arithmetic operators take this on both sides, so a sum such as {a} + {b} can itself
            // be an operand of another operator; MapNonTerminal receives an EqualOperator over
            // values, letting its rule hold value = value pairs.
            valueExpressionNonTerm.Rule
                            = new AddOperator(this, this)
                            | new SubtractOperator(this, this)
                            | (new MultiplyOperator(this, this) | new DivideOperator(this, this))
                            | VariableTerminal
                            | new QNameTerminal()
                            | NumericConstantTerminal
                            | StringConstantTerminal
                            | StringTyDimValNonTerminal
                            | new BoolTyDimValNonTerminal(grammar, VariableTerminal, StringConstantTerminal)
                            | new NumericTyDimValNonTerminal(grammar, VariableTerminal, StringConstantTerminal)
                            | ExDimValNonTerminal
                            | new AbsNonTerminal(grammar, this)
                            | new ExpNonTerminal(grammar, this)
                            | new MaxNonTerminal(grammar, this)
                            | new MinNonTerminal(grammar, this)
                            | new SumNonTerminal(grammar, this)
                            | new CountNonTerminal(grammar, this)
                            | new StringLengthNonTerminal(grammar, this)
                            | SubstringNonTerminal
                            | new ReportingLevelTerminal()
                            | new AccountingStandardTerminal()
                            | new EndOfYearBeforeReportTerminal()
                            | new ReportDateTerminal()
                            | new CurrentDateTerminal()
                            | new ReportCurrencyTerminal()
                            | new ReportYearTerminal()
                            | CreateDateNonTerminal
                            | new GetLabelNonTerminal(grammar, VariableTerminal)
                            | new MapNonTerminal(grammar, VariableTerminal, new EqualOperator(this, this))
                            | new GroupConcatNonTerminal(grammar, VariableTerminal, StringConstantTerminal)
                            | new GroupConcatDistinctNonTerminal(grammar, VariableTerminal);
            // Brackets wrap the inner alternative, so a value form in parentheses, such as ({a} -
            // 1), is also a value.
            Rule = valueExpressionNonTerm | new BracketsNonTerminal(valueExpressionNonTerm);

            // Transient so no ValueNonTerminal node appears above the matched form.
            Flags |= TermFlags.IsTransient;
        }

        /// <summary>
        /// Shared instances that LogicalNonTerminal reads when building comparisons and checks such
        /// as IsNull, the checksum functions and the range tests.
        /// </summary>
        public VariableTerminal VariableTerminal { get; }
        public StringConstantTerminal StringConstantTerminal { get; }
        public StringTyDimValNonTerminal StringTyDimValNonTerminal { get; }
        public ExDimValNonTerminal ExDimValNonTerminal { get; }
        public NumericTyDimValNonTerminal NumericTyDimValNonTerminal { get; }
        public NumericConstantTerminal NumericConstantTerminal { get; }
        public SubstringNonTerminal SubstringNonTerminal { get; }
        public CreateDateNonTerminal  CreateDateNonTerminal { get; }
    }
}

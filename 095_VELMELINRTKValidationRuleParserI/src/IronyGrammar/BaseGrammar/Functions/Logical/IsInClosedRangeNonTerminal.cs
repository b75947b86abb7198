using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Logical
{
    public class IsInClosedRangeNonTerminal : FunctionNonTerminal
    {
        /// <summary>
        /// Grammar rule for IsInClosedRange, shaped like IsInOpenRange but tagged
        /// GrammarNodeType.IsInClosedRange.
        /// </summary>
        public IsInClosedRangeNonTerminal(Grammar grammar, VariableTerminal variableTerminal,
            NumericConstantTerminal numericTerminal) :
            base("IsInClosedRangeNonTerminal", grammar,
                GetIsInClosedRangeParameterList(grammar, variableTerminal, numericTerminal), "IsInClosedRange", GrammarNodeType.IsInClosedRange)
        {
        }

        private static NonTerminal GetIsInClosedRangeParameterList(Grammar grammar, VariableTerminal variableTerminal, NumericConstantTerminal numericTerminal)
        {
            NonTerminal parameter = new NonTerminal("IsInClosedRangeParameters");
            // A variable and then two numeric constants, such as IsInClosedRange(x, 1, 10). The
            // grammar does not check that the first bound is below the second, and the bounds must
            // be constants, not expressions.
            parameter.Rule = variableTerminal + grammar.ToTerm(",") + numericTerminal + grammar.ToTerm(",") + numericTerminal;
            return parameter;
        }
    }
}

/*
 * Grammar rule for IsInOpenRange(variable, number, number), tagged GrammarNodeType.IsInOpenRange.
 * Its parameter shape matches IsInClosedRange, so only the keyword and tag tell them apart.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Logical
{
    public class IsInOpenRangeNonTerminal : FunctionNonTerminal
    {
        public IsInOpenRangeNonTerminal(Grammar grammar, VariableTerminal variableTerminal,
            NumericConstantTerminal numericTerminal) :
            base("IsInOpenRangeNonTerminal", grammar,
                GetIsInOpenRangeParameterList(grammar, variableTerminal, numericTerminal), "IsInOpenRange", GrammarNodeType.IsInOpenRange)
        {
        }

        private static NonTerminal GetIsInOpenRangeParameterList(Grammar grammar, VariableTerminal variableTerminal, NumericConstantTerminal numericTerminal)
        {
            NonTerminal parameter = new NonTerminal("IsInOpenRangeParameters");
            // Two numeric constants follow the variable, each after a comma; a missing bound or a
            // third bound does not parse.
            parameter.Rule = variableTerminal + grammar.ToTerm(",") + numericTerminal + grammar.ToTerm(",") + numericTerminal;
            return parameter;
        }
    }
}

/*
 * Grammar rule for IsAnyCellReported with exactly one variable argument. The variable terminal is
 * passed directly, so the keyword is followed by (variable) and nothing else.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Logical
{
    public class IsAnyCellReportedNonTerminal : FunctionNonTerminal
    {
        private const string NAME_REGEX = "IsAnyCellReported";

        public IsAnyCellReportedNonTerminal(Grammar grammar, VariableTerminal variableNonTerminal) :
            base("IsAnyCellReportedNonTerminal", grammar, variableNonTerminal, NAME_REGEX, GrammarNodeType.IsAnyCellReportedNonTerminal)
        {
        }
    }
}

/*
 * Grammar rule for NumericTyDimVal(variable, string constant), tagged
 * GrammarNodeType.NumericTyDimVal. The keyword matched is "NumericTyDimVal", while the node name
 * passed to the base is the first constructor argument.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Arithmetical
{
    public class NumericTyDimValNonTerminal : FunctionNonTerminal
    {
        public NumericTyDimValNonTerminal(Grammar grammar, VariableTerminal variableTerminal, StringConstantTerminal stringConstantTerminal) :
            base("StringTyDimValNonTerminal", grammar, GetNumericTyDimValParameters(grammar, variableTerminal, stringConstantTerminal), "NumericTyDimVal",
                GrammarNodeType.NumericTyDimVal)
        {
        }

        private static NonTerminal GetNumericTyDimValParameters(Grammar grammar, VariableTerminal variableTerminal, StringConstantTerminal stringConstantTerminal)
        {
            NonTerminal parameter = new NonTerminal("NumericTyDimValParameters");
            // A fixed pair, variable then string constant, separated by one comma;
            // IsNullNonTerminal accepts this whole call as one of its argument forms.
            parameter.Rule = variableTerminal + grammar.ToTerm(",") + stringConstantTerminal;
            return parameter;
        }
    }
}

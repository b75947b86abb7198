/*
 * Grammar rule for StringTyDimVal(variable, string constant), tagged
 * GrammarNodeType.StringTyDimVal. IsNull, IsinChecksum and LeiChecksum accept this whole call as
 * an argument.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Arithmetical
{
    public class StringTyDimValNonTerminal : FunctionNonTerminal
    {
        public StringTyDimValNonTerminal(Grammar grammar, VariableTerminal variableTerminal, StringConstantTerminal stringConstantTerminal) :
            base("StringTyDimValNonTerminal", grammar, GetStringTyDimValParameters(grammar, variableTerminal, stringConstantTerminal), "StringTyDimVal",
                GrammarNodeType.StringTyDimVal)
        {
        }

        private static NonTerminal GetStringTyDimValParameters(Grammar grammar, VariableTerminal variableTerminal, StringConstantTerminal stringConstantTerminal)
        {
            NonTerminal parameter = new NonTerminal("StringTyDimValParameters");
            // Exactly two arguments, a variable and then a string constant; the shape is the same
            // as NumericTyDimVal and BoolTyDimVal, and only the keyword differs.
            parameter.Rule = variableTerminal + grammar.ToTerm(",") + stringConstantTerminal;
            return parameter;
        }
    }
}

/*
 * Grammar rule for BoolTyDimVal(variable, string constant), tagged GrammarNodeType.BoolTyDimVal.
 * The private helper builds a fixed two-argument sequence instead of a repeating list, so any
 * other argument count fails to parse.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Arithmetical
{
    public class BoolTyDimValNonTerminal : FunctionNonTerminal
    {
        public BoolTyDimValNonTerminal(Grammar grammar, VariableTerminal variableTerminal, StringConstantTerminal stringConstantTerminal) :
            base("BoolTyDimValNonTerminal", grammar, GetBoolTyDimValParameterList(grammar, variableTerminal, stringConstantTerminal), "BoolTyDimVal", GrammarNodeType.BoolTyDimVal)
        {
        }

        private static NonTerminal GetBoolTyDimValParameterList(Grammar grammar, VariableTerminal variableTerminal, StringConstantTerminal stringConstantTerminal)
        {
            NonTerminal parameter = new NonTerminal("BoolTyDimValParameters");
            // Exactly one variable, a comma, then one string constant, so a call such as
            // BoolTyDimVal(x, "...") matches.
            parameter.Rule = variableTerminal + grammar.ToTerm(",") + stringConstantTerminal;
            return parameter;
        }
    }
}

/*
 * Grammar rule for ExDimVal(variable, string constant), tagged GrammarNodeType.ExDimVal. Unlike
 * the other builders, its helper takes no Grammar argument.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Arithmetical
{
    public class ExDimValNonTerminal : FunctionNonTerminal
    {
        public ExDimValNonTerminal(Grammar grammar, VariableTerminal variableTerminal, StringConstantTerminal stringConstantTerminal) :
            base("ExDimValNonTerminal", grammar, GetExDimValParameters(variableTerminal, stringConstantTerminal), "ExDimVal",
                GrammarNodeType.ExDimVal)
        {
        }

        private static NonTerminal GetExDimValParameters(VariableTerminal variableTerminal, StringConstantTerminal stringConstantTerminal)
        {
            NonTerminal parameters = new NonTerminal("ExDimValParameters");
            // The comma is a plain string here, and Irony's overloaded + operator turns it into a
            // term of the current grammar, so it matches the same "," as grammar.ToTerm(",").
            parameters.Rule = variableTerminal + "," + stringConstantTerminal;
            return parameters;
        }
    }
}

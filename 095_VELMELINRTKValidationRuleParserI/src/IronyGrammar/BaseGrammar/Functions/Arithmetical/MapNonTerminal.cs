/*
 * Grammar rule for Map, whose first argument is a variable followed by one or more comma-separated
 * EqualOperator expressions. The tail reuses FunctionNonTerminal's plus-list helper.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Operators.Logical;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Arithmetical
{
    public class MapNonTerminal : FunctionNonTerminal
    {
        public MapNonTerminal(Grammar grammar, VariableTerminal variableTerminal, EqualOperator equalOperator) :
            base("MapNonTerminal", grammar, GetMapParameters(grammar, variableTerminal, equalOperator), "Map",
                GrammarNodeType.Map)
        {
        }

        private static NonTerminal GetMapParameters(Grammar grammar, VariableTerminal variableTerminal, EqualOperator equalOperator)
        {
            NonTerminal parameter = new NonTerminal("MapParameters");
            // For example Map(v, e1, e2): v matches the variable, then the first comma is
            // consumed, then e1, e2 form the plus-list. At least one equality must follow the
            // variable.
            parameter.Rule = variableTerminal + grammar.ToTerm(",") + GetFunctionParameterList(grammar.ToTerm(","), equalOperator, grammar);
            return parameter;
        }
    }
}

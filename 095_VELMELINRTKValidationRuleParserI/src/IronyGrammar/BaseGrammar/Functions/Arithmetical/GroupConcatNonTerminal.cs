/*
 * Grammar rule for GroupConcat(variable, string constant), tagged GrammarNodeType.GroupConcat.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Arithmetical
{
    public class GroupConcatNonTerminal : FunctionNonTerminal
    {
        public GroupConcatNonTerminal(Grammar grammar, VariableTerminal variableTerminal, StringConstantTerminal stringConstantTerminal) :
            base("GroupConcatNonTerminal", grammar, GetGroupConcatParameters(grammar, variableTerminal, stringConstantTerminal), "GroupConcat",
                GrammarNodeType.GroupConcat)
        {
        }

        private static NonTerminal GetGroupConcatParameters(Grammar grammar, VariableTerminal variableTerminal, StringConstantTerminal stringConstantTerminal)
        {
            NonTerminal parameter = new NonTerminal("GroupConcatParameters");
            // One variable, a comma and one string constant, in that order; reversing the two
            // arguments or leaving out the string constant does not match.
            parameter.Rule = variableTerminal + grammar.ToTerm(",") + stringConstantTerminal;
            return parameter;
        }
    }
}

using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Logical
{
    /// <summary>
    /// Grammar rule for Matches(value, string constant), tagged GrammarNodeType.Matches. The first
    /// argument may be any value form, while the second must be a literal string constant.
    /// </summary>
    public class MatchesNonTerminal : FunctionNonTerminal
    {
        public MatchesNonTerminal(Grammar grammar, ValueNonTerminal valueNonTerminal, StringConstantTerminal stringConstantTerminal) :
            base("MatchesNonTerminal", grammar, GetMatchesParameterList(grammar, valueNonTerminal, stringConstantTerminal), "Matches", GrammarNodeType.Matches)
        {
        }

        private static NonTerminal GetMatchesParameterList(Grammar grammar, ValueNonTerminal valueNonTerminal, StringConstantTerminal stringConstantTerminal)
        {
            NonTerminal parameter = new NonTerminal("MatchesParameters");
            // Exactly two arguments, in this order; a pattern given as a variable instead of a
            // string constant does not parse.
            parameter.Rule = valueNonTerminal + grammar.ToTerm(",") + stringConstantTerminal;
            return parameter;
        }
    }
}

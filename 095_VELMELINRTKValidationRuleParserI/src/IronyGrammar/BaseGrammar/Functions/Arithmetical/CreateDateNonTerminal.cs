/*
 * Grammar rule for CreateDate with exactly three comma-separated value arguments, tagged
 * GrammarNodeType.CreateDate.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Arithmetical
{
    public class CreateDateNonTerminal : FunctionNonTerminal
    {
        public CreateDateNonTerminal(Grammar grammar, ValueNonTerminal valueNonTerminal) :
            base("CreateDateNonTerminal", grammar, GetCreateDateParameters(grammar, valueNonTerminal), "CreateDate",
                GrammarNodeType.CreateDate)
        {
        }

        private static NonTerminal GetCreateDateParameters(Grammar grammar, ValueNonTerminal valueNonTerminal)
        {
            NonTerminal nonterm = new NonTerminal("CreateDateParameters");
            // Any value form is allowed in each of the three positions; a call with two or four
            // arguments does not match.
            nonterm.Rule = valueNonTerminal + grammar.ToTerm(",") + valueNonTerminal + grammar.ToTerm(",") + valueNonTerminal;
            return nonterm;
        }
    }
}

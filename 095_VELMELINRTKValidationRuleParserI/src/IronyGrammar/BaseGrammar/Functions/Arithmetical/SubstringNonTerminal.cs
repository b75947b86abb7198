/*
 * Grammar rule for the lowercase "substring" function, which takes a value and then one or two
 * numeric constants. IsinChecksum and LeiChecksum accept the whole call as their argument.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Arithmetical
{
    public class SubstringNonTerminal : FunctionNonTerminal
    {
        public SubstringNonTerminal(Grammar grammar, ValueNonTerminal valueNonTerminal, NumericConstantTerminal numericConstantTerminal) :
            base("SubstringNonTerminal", grammar, GetSubstringParameters(grammar, valueNonTerminal, numericConstantTerminal), "substring",
                GrammarNodeType.Substring)

        {
        }

        private static NonTerminal GetSubstringParameters(Grammar grammar, ValueNonTerminal valueNonTerminal, NumericConstantTerminal numericConstantTerminal)
        {
            NonTerminal parameter = new NonTerminal("SubstringParameters");
            // Irony's + binds tighter than |, so this is two alternatives: value, n, n or value,
            // n. For example substring(x, 2, 3) takes the first branch and substring(x, 2) the
            // second. Numeric arguments must be constants, not expressions.
            parameter.Rule = valueNonTerminal + grammar.ToTerm(",") + numericConstantTerminal + grammar.ToTerm(",") + numericConstantTerminal | valueNonTerminal + grammar.ToTerm(",") + numericConstantTerminal;
            return parameter;
        }
    }
}

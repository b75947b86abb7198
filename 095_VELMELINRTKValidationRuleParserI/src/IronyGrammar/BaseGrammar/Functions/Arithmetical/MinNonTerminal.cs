/*
 * Grammar rule for Min(v1, v2, ...), which takes one or more comma-separated values through the
 * shared plus-list helper.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Arithmetical
{
    public class MinNonTerminal : FunctionNonTerminal
    {
        public MinNonTerminal(Grammar grammar, ValueNonTerminal valueNonTerminal) :
            base("MinNonTerminal", grammar, GetFunctionParameterList(grammar.ToTerm(","), valueNonTerminal, grammar), "Min", GrammarNodeType.Min)
        {
        }
    }
}

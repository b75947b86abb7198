/*
 * Grammar rule for Max(v1, v2, ...), which takes one or more comma-separated values through the
 * shared plus-list helper.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Arithmetical
{
    public class MaxNonTerminal : FunctionNonTerminal
    {
        public MaxNonTerminal(Grammar grammar, ValueNonTerminal valueNonTerminal) :
            base("MaxNonTerminal", grammar, GetFunctionParameterList(grammar.ToTerm(","), valueNonTerminal, grammar), "Max", GrammarNodeType.Max)
        {
        }
    }
}

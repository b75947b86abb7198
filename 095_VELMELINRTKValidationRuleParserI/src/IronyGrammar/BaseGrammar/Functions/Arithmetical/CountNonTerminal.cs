/*
 * Grammar rule for Count(v1, v2, ...), which takes one or more comma-separated values through the
 * shared plus-list helper.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Arithmetical
{
    public class CountNonTerminal : FunctionNonTerminal
    {
        public CountNonTerminal(Grammar grammar, ValueNonTerminal valueNonTerminal) :
            base("CountNonTerminal", grammar, GetFunctionParameterList(grammar.ToTerm(","), valueNonTerminal, grammar), "Count", GrammarNodeType.Count)
        {
        }
    }
}

/*
 * Grammar rule for Sum(v1, v2, ...), which takes one or more comma-separated values through the
 * shared plus-list helper.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Arithmetical
{
    public class SumNonTerminal : FunctionNonTerminal
    {
        public SumNonTerminal(Grammar grammar, ValueNonTerminal valueNonTerminal) :
            base("SumNonTerminal", grammar, GetFunctionParameterList(grammar.ToTerm(","), valueNonTerminal, grammar), "Sum", GrammarNodeType.Sum)
        {
        }
    }
}

/*
 * Grammar rule for Abs(v1, v2, ...), which takes one or more comma-separated values, built with
 * the shared plus-list helper from FunctionNonTerminal.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Arithmetical
{
    public class AbsNonTerminal : FunctionNonTerminal
    {
        public AbsNonTerminal(Grammar grammar, ValueNonTerminal valueNonTerminal) :
            base("AbsNonTerminal", grammar, GetFunctionParameterList(grammar.ToTerm(","), valueNonTerminal, grammar), "Abs", GrammarNodeType.Abs)
        {
        }
    }
}

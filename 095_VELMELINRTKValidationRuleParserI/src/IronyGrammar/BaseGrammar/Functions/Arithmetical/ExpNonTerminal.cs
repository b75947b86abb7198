/*
 * Grammar rule for Exp(v1, v2, ...), which takes one or more comma-separated values through the
 * shared plus-list helper.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Arithmetical
{
    public class ExpNonTerminal : FunctionNonTerminal
    {
        public ExpNonTerminal(Grammar grammar, ValueNonTerminal valueNonTerminal) :
            base("ExpNonTerminal", grammar, GetFunctionParameterList(grammar.ToTerm(","), valueNonTerminal, grammar), "Exp", GrammarNodeType.Exp)
        {
        }
    }
}

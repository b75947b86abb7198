/*
 * Grammar rule for a function written with the lowercase keyword "stringLength" and a single value
 * argument, passed directly as the parameter expression.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Arithmetical
{
    internal class StringLengthNonTerminal : FunctionNonTerminal
    {
        public StringLengthNonTerminal(Grammar grammar, ValueNonTerminal valueNonTerminal) :
            base("StringLengthNonTerminal", grammar, valueNonTerminal, "stringLength", GrammarNodeType.StringLength)
        {
        }
    }
}

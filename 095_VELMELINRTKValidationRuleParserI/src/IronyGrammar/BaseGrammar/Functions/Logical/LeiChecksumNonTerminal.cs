/*
 * Grammar rule for a function written with the lowercase keyword "leiChecksum". It takes one
 * argument that is a StringTyDimVal call, a variable or a substring call.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Arithmetical;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex;
using Irony.Parsing;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Logical
{
    public class LeiChecksumNonTerminal : FunctionNonTerminal
    {
        public LeiChecksumNonTerminal(Grammar grammar, VariableTerminal variableTerminal, StringTyDimValNonTerminal stringTyDimValNonTerminal, SubstringNonTerminal substringNonTerminal) :
            base("LeiChecksumNonTerminal", grammar, stringTyDimValNonTerminal | variableTerminal | substringNonTerminal, "leiChecksum", GrammarNodeType.LeiChecksum)

        {
        }
    }
}

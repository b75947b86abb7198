/*
 * Grammar rule for IsinChecksum with one argument: a StringTyDimVal call, a variable or a
 * substring call. The three alternatives are joined inline with | rather than through a helper
 * method.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Arithmetical;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex;
using Irony.Parsing;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Logical
{
    public class IsinChecksumNonTerminal : FunctionNonTerminal
    {
        public IsinChecksumNonTerminal(Grammar grammar, VariableTerminal variableTerminal, StringTyDimValNonTerminal stringTyDimValNonTerminal, SubstringNonTerminal substringNonTerminal) :
            base("IsinChecksumNonTerminal", grammar, stringTyDimValNonTerminal | variableTerminal | substringNonTerminal, "IsinChecksum", GrammarNodeType.IsinChecksum)
        {
        }
    }
}

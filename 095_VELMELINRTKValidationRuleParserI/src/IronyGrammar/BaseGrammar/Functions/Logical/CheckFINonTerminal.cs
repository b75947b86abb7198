/*
 * Grammar rule for CheckFI with exactly one variable argument, passed directly as the parameter
 * expression.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Logical
{
    public class CheckFINonTerminal : FunctionNonTerminal
    {
        /// <summary>
        /// Used as the regex pattern for the keyword terminal.
        /// </summary>
        private const string NAME_REGEX = "CheckFI";
        public CheckFINonTerminal(Grammar grammar, VariableTerminal variableNonTerminal) : 
            base("CheckFINonTerminal", grammar, variableNonTerminal, NAME_REGEX, GrammarNodeType.CheckFI)
        {
        }
    }
}

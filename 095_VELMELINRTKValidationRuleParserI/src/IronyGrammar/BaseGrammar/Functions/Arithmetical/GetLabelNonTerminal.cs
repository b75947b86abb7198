/*
 * Grammar rule for GetLabel with a single variable argument. The VariableTerminal is passed
 * directly as the parameter expression, so no list or comma is accepted.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Arithmetical
{
    internal class GetLabelNonTerminal : FunctionNonTerminal
    {
        public GetLabelNonTerminal(Grammar grammar, VariableTerminal variableTerminal) :
            base("GetLabelNonTerminal", grammar, variableTerminal, "GetLabel", GrammarNodeType.GetLabel)
        {
        }
    }
}

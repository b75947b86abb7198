/*
 * Grammar rule for GroupConcatDistinct with exactly one variable argument, passed directly as the
 * parameter expression, so no comma-separated list is accepted.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Arithmetical
{
    public class GroupConcatDistinctNonTerminal : FunctionNonTerminal
    {
        public GroupConcatDistinctNonTerminal(Grammar grammar, VariableTerminal variableTerminal) :
            base("GroupConcatDistinctNonTerminal", grammar, variableTerminal, "GroupConcatDistinct",
                GrammarNodeType.GroupConcatDistinct)
        {
        }
    }
}

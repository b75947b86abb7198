/*
 * Grammar rule for Filter(string constant, logical expression), tagged GrammarNodeType.Filter. The
 * second argument is a full LogicalNonTerminal, so a condition can nest other logical functions
 * inside the filter.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Logical
{
    public class FilterNonTerminal : FunctionNonTerminal
    {
        /// <summary>
        /// Keyword pattern passed to the base as the function name regex.
        /// </summary>
        private const string NAME_REGEX = "Filter";
        public FilterNonTerminal(Grammar grammar,
                                 StringConstantTerminal stringConstantTerminal,
                                 LogicalNonTerminal logicalNonTerminal) :
            base(
                 "FilterNonTerminal",
                 grammar,
                 GetFilterWhereParameters(grammar, stringConstantTerminal, logicalNonTerminal),
                 NAME_REGEX,
                 GrammarNodeType.Filter)
        {
        }

        private static NonTerminal GetFilterWhereParameters(Grammar grammar, StringConstantTerminal stringConstantTerminal, LogicalNonTerminal logicalNonTerminal)
        {
            NonTerminal parameter = new NonTerminal("FilterParameters");
            // The order is fixed: a string constant first, then a comma, then one logical
            // expression, as in Filter(<string constant>, <condition>). A second condition needs
            // to be combined inside the logical expression itself.
            parameter.Rule = stringConstantTerminal + grammar.ToTerm(",") + logicalNonTerminal;
            return parameter;
        }
    }
}

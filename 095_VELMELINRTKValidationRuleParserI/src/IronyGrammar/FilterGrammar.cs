/*
 * Builds the Irony grammar for filter expressions. Each filter is built from a string-constant
 * name and a logical expression over values, and filters are chained with and/or. The value and
 * logical nodes are created first because the filter node takes them as inputs. Shared
 * registration runs once Root is set.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Logical;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Helpers;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Operators.Logical;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar
{
    public class FilterGrammar : Grammar
    {
        public FilterGrammar() : base(false)
        {
            //Basic
            ValueNonTerminal value = new ValueNonTerminal(this);
            LogicalNonTerminal logic = new LogicalNonTerminal(this, value);

            //Filter
            StringConstantTerminal varName = new StringConstantTerminal();
            FilterNonTerminal filter = new FilterNonTerminal(this, varName, logic);

            NonTerminal expression = new NonTerminal("Filters");

            // Each operator takes a single filter on its left and this rule itself on its right,
            // so a chain of any length grows by right recursion. No bracketed alternative is
            // offered here.
            expression.Rule = filter |
                              new AndOperator(filter, expression) |
                              new OrOperator(filter, expression);

            //Filter
            Root = new NonTerminal(nameof(FilterGrammar));
            Root.Rule = expression;

            //Common grammar
            CommonGrammarHelper helper = new CommonGrammarHelper();
            helper.PerformCommonRegistration(this);
        }
    }
}

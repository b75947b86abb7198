/*
 * Grammar rule for IsNull with one argument: a bare variable or a whole StringTyDimVal, ExDimVal
 * or NumericTyDimVal call. The callers supply the nested function rules, so they must be built
 * first.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Arithmetical;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Logical
{
    public class IsNullNonTerminal : FunctionNonTerminal
    {
        public IsNullNonTerminal(Grammar grammar, VariableTerminal variableTerminal, StringTyDimValNonTerminal stringTyDimValNonTerminal, ExDimValNonTerminal exDimValNonTerminal, NumericTyDimValNonTerminal numericTyDimValNonTerminal) :
            base("IsNullNonTerminal", grammar, GetIsNullParameters(variableTerminal, stringTyDimValNonTerminal, exDimValNonTerminal, numericTyDimValNonTerminal), "IsNull", GrammarNodeType.IsNull)
        {
        }

        private static NonTerminal GetIsNullParameters(VariableTerminal variableTerminal, StringTyDimValNonTerminal stringTyDimValNonTerminal, ExDimValNonTerminal exDimValNonTerminal, NumericTyDimValNonTerminal numericTyDimValNonTerminal)
        {
            NonTerminal parameter = new NonTerminal("IsNullParameters");
            // For example IsNull(x) takes the variable branch and IsNull(StringTyDimVal(x, "..."))
            // takes the nested-call branch. Only one argument is accepted, and other functions are
            // not allowed here.
            parameter.Rule = variableTerminal | stringTyDimValNonTerminal | exDimValNonTerminal | numericTyDimValNonTerminal;
            return parameter;
        }
    }
}

/*
 * Grammar rule for Scope(var1, var2, ...), which takes one or more comma-separated variables
 * through the shared plus-list helper and is tagged GrammarNodeType.Scope.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar;
using Irony.Parsing;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Other
{
    public class ScopeNonTerminal : FunctionNonTerminal
    {
        public ScopeNonTerminal(Grammar grammar, VariableTerminal variableTerminal) :
            base("ScopeNonTerminal", grammar, GetFunctionParameterList(grammar.ToTerm(","), variableTerminal, grammar), "Scope",
                GrammarNodeType.Scope)
        {
        }
    }
}

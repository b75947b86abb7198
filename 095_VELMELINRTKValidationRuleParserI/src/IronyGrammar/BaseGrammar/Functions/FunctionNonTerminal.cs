/*
 * Shared shape of every function call in the rule grammar: a keyword matched by a regex, "(", a
 * parameter nonterminal and ")". Subclasses supply only the parameter expression, the keyword
 * pattern and the node tag. Helper terms are named after nodeName, and the static plus-list
 * builder serves functions with a variable number of arguments.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions
{
    public abstract class FunctionNonTerminal : NonTerminalGrammarNode
    {
        public FunctionNonTerminal(string nodeName, Grammar grammar, BnfExpression functionParameterExpression, string functionNameRegex,
            GrammarNodeType grammarNodeType) : base(nodeName, grammarNodeType)
        {
            // The keyword is its own regex terminal, named nodeName + "_functionName", built from
            // the pattern each subclass passes in.
            var functionName = new RegexBasedTerminal(nodeName + "_functionName", functionNameRegex);
            // The keyword term is flagged IsTransient for Irony's tree building.
            functionName.Flags = TermFlags.IsTransient;

            // Wrapping the parameter expression in its own nonterminal means even a single
            // terminal argument is parsed under a node named nodeName + "_Parameters".
            var parametersNonTerminal = new NonTerminal(nodeName + "_Parameters");
            parametersNonTerminal.Rule = functionParameterExpression;

            // "(" and ")" become terms through Irony's + operator. CommonGrammarHelper marks them
            // as punctuation, so they are left out of the resulting tree.
            this.Rule = functionName + "(" + parametersNonTerminal + ")";
        }
        /// <summary>
        /// Builds a list of one or more parameterExpression items separated by delimiter. Every
        /// call creates a new nonterminal, and all of them are named "ParameterList".
        /// </summary>
        protected static NonTerminal GetFunctionParameterList(BnfExpression delimiter, BnfExpression parameterExpression, Grammar grammar)
        {
            var parameterList = new NonTerminal("ParameterList");
            parameterList.Rule = grammar.MakePlusRule(parameterList, delimiter, parameterExpression);
            return parameterList;
        }
    }
}

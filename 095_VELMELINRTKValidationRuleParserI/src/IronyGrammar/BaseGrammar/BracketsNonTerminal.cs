/*
 * Defines a grammar node that matches the given expression wrapped in round brackets and tags the
 * node with the Brackets node type.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar
{
    public class BracketsNonTerminal : NonTerminalGrammarNode
    {
        public BracketsNonTerminal(NonTerminal bracketExpression) : base(nameof(BracketsNonTerminal), GrammarNodeType.Brackets)
        {
            Rule = "(" + bracketExpression + ")";
        }
    }
}

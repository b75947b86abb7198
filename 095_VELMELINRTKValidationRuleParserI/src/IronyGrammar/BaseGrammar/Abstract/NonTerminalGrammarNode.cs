/*
 * Base for Irony nonterminals that also carry a GrammarNodeType tag. The tag is set once in the
 * constructor and is read-only afterwards, and the class implements IGrammarNode.
 */
#region using

using Irony.Parsing;

#endregion

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract
{
    public abstract class NonTerminalGrammarNode : NonTerminal, IGrammarNode
    {
        public NonTerminalGrammarNode(string name, GrammarNodeType grammarNodeType) : base(name)
        {
            GrammarNodeType = grammarNodeType;
        }

        public GrammarNodeType GrammarNodeType { get; }
    }
}

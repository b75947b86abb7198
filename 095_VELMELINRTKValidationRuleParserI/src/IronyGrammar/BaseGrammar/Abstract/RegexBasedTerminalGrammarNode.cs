/*
 * Base for Irony regex terminals that also carry a GrammarNodeType tag. The name and pattern go
 * straight to RegexBasedTerminal, and the tag is fixed at construction.
 */
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract
{
    public abstract class RegexBasedTerminalGrammarNode : RegexBasedTerminal, IGrammarNode
    {
        public RegexBasedTerminalGrammarNode(string name, string pattern, GrammarNodeType grammarNodeType)
            : base(name, pattern)
        {
            GrammarNodeType = grammarNodeType;
        }

        public GrammarNodeType GrammarNodeType { get; }
    }
}

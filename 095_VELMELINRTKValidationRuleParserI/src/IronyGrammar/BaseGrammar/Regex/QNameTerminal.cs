/*
 * Terminal for bracketed names: [, one or more characters other than ], then ], so [a:Item]
 * matches and [] does not.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Regex
{
    using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;

    public class QNameTerminal : RegexBasedTerminalGrammarNode
    {
        public QNameTerminal()
            : base(
                "QNameTerminal",
                "\\[[^\\]]+\\]",
                GrammarNodeType.QName)
        {
        }
    }
}

/*
 * Gives grammar nodes one read-only property reporting which GrammarNodeType they represent.
 */
using Irony.Parsing;
using VELMELIN.RTK.Validation.RuleParser.Model;


namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract
{
    public interface IGrammarNode
    {
        GrammarNodeType GrammarNodeType { get; }
    }
}

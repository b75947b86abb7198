/*
 * Grammar rule for Not with one full logical expression as its argument, passed directly as the
 * parameter expression.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Functions.Logical
{
    public class NotNonTerminal : FunctionNonTerminal
    {
        public NotNonTerminal(Grammar grammar, LogicalNonTerminal logicalNonTerminal) : 
            base("NotNonTerminal", grammar, logicalNonTerminal, "Not", GrammarNodeType.Not)
        {
        }
    }
}

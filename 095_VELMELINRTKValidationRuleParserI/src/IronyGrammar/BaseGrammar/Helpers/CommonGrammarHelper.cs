/*
 * Registers settings common to the grammar in one call: operator precedence, punctuation, brace
 * pairs and reserved words. PerformCommonRegistration is the only public entry and runs the four
 * steps in a fixed order. The punctuation marked here includes the commas and parentheses that the
 * function rules use.
 */
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Helpers
{
    public class CommonGrammarHelper
    {
        public void PerformCommonRegistration(Grammar grammar)
        {
            RegisterOperators(grammar);
            MarkPunctuation(grammar);
            RegisterBracePairs(grammar);
            MarkReservedWords(grammar);
        }

        private void RegisterOperators(Grammar grammar)
        {
            // A higher number binds tighter, so a + b * c groups b * c first, and a < b and c > d
            // compares before combining. "and" and "or" share a level, so precedence alone does
            // not order them.
            grammar.RegisterOperators(1, "and", "or");
            grammar.RegisterOperators(2, "<", ">", "<=", ">=", "=", "!=");
            grammar.RegisterOperators(3, "-", "+");
            grammar.RegisterOperators(4, "/", "*");
        }

        private void MarkPunctuation(Grammar grammar)
        {
            // Terms marked as punctuation are dropped from parse tree nodes, so function nodes
            // keep only their keyword and argument children.
            grammar.MarkPunctuation(",", "(", ")", "[", "]", "{", "}");
        }

        private void RegisterBracePairs(Grammar grammar)
        {
            grammar.RegisterBracePair("(", ")");
            // The double quote is registered as both the opening and the closing symbol of a pair.
            grammar.RegisterBracePair("\"", "\"");
            grammar.RegisterBracePair("{", "}");
            grammar.RegisterBracePair("[", "]");
        }

        private void MarkReservedWords(Grammar grammar)
        {
            // These words are marked reserved; "and" and "or" also appear among the operators
            // registered above.
            grammar.MarkReservedWords("if", "then", "else", "or", "and");
        }
    }
}

/*
 * Holds a string literal from a rule and prints it with exactly one pair of double quotes.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class StringNode : Node, IStringNode
    {
        /// <summary>
        /// The text may still carry surrounding quotes.
        /// </summary>
        public StringNode(string text)
        {
            Value = text;
        }

        public string Value { get; }

        public override Definition Definition => Definition.Str;

        public override string ToString()
        {
            // Trim strips every leading and trailing quote and one pair is then added back, so
            // both abc and "abc" render as "abc".
            string s = Value.Trim('"');
            return $"\"{s}\"";
        }
    }
}

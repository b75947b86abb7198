/*
 * Holds a from code and a to code on one orientation and renders them as from-to. For example, c1
 * and c3 give c1-c3, which VariableNode places after its orientation prefix.
 */
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.Validation.RuleParser.Irony.Helpers;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class VariableRangeAddress : VariablePartialEnumerationAddress
    {
        public VariableRangeAddress(HeaderOrientation orientation, string from, string to)
            : base(orientation)
        {
            var converter = new Irony.Helpers.ModelHelpers();

            From = from;
            To = to;
        }

        public string From { get; }
        public string To { get; }

        public override string ToString()
        {
            return From + "-" + To;
        }
    }
}

/*
 * Holds one code on one orientation and renders as that code alone. VariableNode prints it after
 * its orientation prefix, for example y:r1 for a row.
 */
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.Validation.RuleParser.Irony.Helpers;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class VariableSingleAddress : VariablePartialEnumerationAddress
    {
        public VariableSingleAddress(HeaderOrientation orientation, string code)
            : base(orientation)
        {
            var converter = new Irony.Helpers.ModelHelpers();

            Code = code;
        }

        public string Code { get; }

        public override string ToString()
        {
            return Code;
        }
    }
}

/*
 * Intermediate base for the single and range address types. It only passes the orientation on to
 * VariableAddress.
 */
using VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public abstract class VariablePartialEnumerationAddress : VariableAddress
    {
        public VariablePartialEnumerationAddress(HeaderOrientation orientation)
            : base(orientation)
        {
        }
    }
}

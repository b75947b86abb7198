/*
 * Returns true when every given code starts with a letter; an empty array returns true.
 */
using System.Linq;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Helpers
{
    public class ModelHelpers
    {
        internal bool ValidateCodes(params string[] codes)
        {
            return codes.All(c =>  char.IsLetter(c[0]));
        }
    }
}

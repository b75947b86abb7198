/*
 * Checks a LEI's check digits: letters become numbers, the digits are read as one integer, and the
 * LEI is valid when dividing by 97 leaves 1.
 */
using System.Numerics;
using System.Text;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.LEI
{
    public class LeiValidator
    {
        public bool Validate(string lei)
        {
            // BigInteger fits all the digits; any leftover non-digit makes parsing fail, so the
            // result is false.
            var isNumber = BigInteger.TryParse(ReplaceLetters(lei), out var value);
            return isNumber && value % 97 == 1;
        }

        // A-Z => 10-35
        string ReplaceLetters(string alphanumericInput)
        {
            StringBuilder result = new StringBuilder();

            foreach (char c in alphanumericInput)
            {
                // 'A' is code 65, so it becomes "10"; 'Z' becomes "35".
                if (char.IsLetter(c))
                    result.Append(((int)c - 55).ToString());
                else
                    result.Append(c);
            }
            return result.ToString();
        }
    }
}

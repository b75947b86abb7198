using System.Linq;
using System.Numerics;
using System.Text;
using System.Data.SQLite;
using System.Text;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.LEI
{
    /// <summary>
    /// Registered with SQLite as the one-argument scalar "checkLEI"; SQL NULL arrives as null or
    /// DBNull and yields NULL.
    /// </summary>
    [SQLiteFunction(Name = "checkLEI", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class CheckLeiSQLiteFunction : SQLiteFunction
    {
        /// <summary>
        /// Validate the check digits of a LEI, optionally prefixed with "LEI/"
        /// </summary>
        /// <param name="args">
        /// args[0]: UnicodeText - LEI content
        /// </param>
        /// <returns> true if the LEI is valid, false otherwise, null for null input </returns>
        public override object Invoke(object[] args)
        {
            if (args.Length == 1 && (args[0] == null || args[0] is System.DBNull))
            {
                return null;
            }

            // Empty strings and values of four characters or fewer skip validation and return
            // false.
            if (args.Any() && !string.IsNullOrEmpty(args[0]?.ToString()))
            {
                if (args[0].ToString().Length > 4) // the length of LEI/
                {
                    var lei = args[0].ToString();
                    lei = new LeiHelper().GetLei(lei);
                    // Letters become two-digit numbers, so a 20-character LEI can grow to 38
                    // digits before the mod-97 test.
                    var leiAsNumeric = ReplaceLetters(lei);
                    return new LeiValidator().Validate(leiAsNumeric);
                }
            }
            return false;
        }

        // A-Z => 10-35
        string ReplaceLetters(string alphanumericInput)
        {
            StringBuilder result = new StringBuilder();

            foreach (char c in alphanumericInput)
            {
                // The mapping assumes uppercase ASCII letters: 'A' (65) gives 10 and 'Z' (90)
                // gives 35.
                if (char.IsLetter(c))
                    result.Append(((int)c - 55).ToString());
                else
                    result.Append(c);
            }
            return result.ToString();
        }
    }
}

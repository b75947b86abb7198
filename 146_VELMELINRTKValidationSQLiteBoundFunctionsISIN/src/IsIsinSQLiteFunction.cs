using System.Data.SQLite;
using System.Linq;
using System.Text.RegularExpressions;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.ISIN
{
    /// <summary>
    /// Registered with SQLite as "hasISINstructure", after the LEI structure check.
    /// </summary>
    [SQLiteFunction(Name = "hasISINstructure", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class IsIsinSQLiteFunction : SQLiteFunction
    {
        private const string PATTERN = "^[A-Z]{2}[A-Z0-9]{9}[0-9]$"; // two letters of the country, nine alphanumeric, one check digit
        private readonly Regex _regex;

        public IsIsinSQLiteFunction()
        {
            _regex = new Regex(PATTERN, RegexOptions.Compiled);
        }

        /// <summary>
        /// Return true if the string matches the ISIN pattern
        /// </summary>
        /// <param name="args">
        /// args[0]: UnicodeText
        /// </param>
        public override object Invoke(object[] args)
        {
            if (args.Length == 1 && (args[0] == null || args[0] is System.DBNull))
            {
                return null;
            }

            if (args.Any())
            {
                var isin = new IsinHelper().GetIsin(args[0]?.ToString());

                return isin != null && _regex.IsMatch(isin);
            }

            return false;
        }
    }
}

using System.Linq;
using System.Text.RegularExpressions;
using System.Data.SQLite;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.LEI
{
    /// <summary>
    /// Registered with SQLite as "hasLEIstructure"; SQL NULL input yields NULL rather than false.
    /// </summary>
    [SQLiteFunction(Name = "hasLEIstructure", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class IsLeiSQLiteFunction : SQLiteFunction
    {
        /// <summary>
        /// Anchored, so only the whole string counts, not a 20-character run inside a longer one.
        /// </summary>
        private const string PATTERN = "^[A-Z0-9]{18,18}[0-9]{2,2}$"; // should have a length of 20 and say that the first 18 aplhanumeric and second 2 are numeric.
        private readonly Regex _regex;

        public IsLeiSQLiteFunction()
        {
            _regex = new Regex(PATTERN, RegexOptions.Compiled);
        }
        
        /// <summary>
        /// Return true if the string matches the LEI pattern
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
                var toCheck = args[0]?.ToString();
                // Only strings whose length is not 20 have "LEI/" removed, so "LEI/" plus 16
                // characters stays as it is.
                var lei = new LeiHelper().GetLei(toCheck);
                
                return _regex.IsMatch(lei);
            }

            return false;
        }
    }
}

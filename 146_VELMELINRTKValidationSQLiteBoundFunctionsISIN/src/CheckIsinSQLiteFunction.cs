using System.Data.SQLite;
using System.Linq;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.ISIN
{
    /// <summary>
    /// Registered with SQLite as the one-argument scalar "checkISIN", after the LEI check.
    /// </summary>
    [SQLiteFunction(Name = "checkISIN", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class CheckIsinSQLiteFunction : SQLiteFunction
    {
        /// <summary>
        /// Validate the check digit of an ISIN, optionally prefixed with "ISIN/"
        /// </summary>
        /// <param name="args">
        /// args[0]: UnicodeText - ISIN content
        /// </param>
        /// <returns> true if the ISIN is valid, false otherwise, null for null input </returns>
        public override object Invoke(object[] args)
        {
            if (args.Length == 1 && (args[0] == null || args[0] is System.DBNull))
            {
                return null;
            }

            if (args.Any() && !string.IsNullOrEmpty(args[0]?.ToString()))
            {
                if (args[0].ToString().Length > 5) // the length of ISIN/
                {
                    var isin = new IsinHelper().GetIsin(args[0].ToString());

                    return new IsinValidator().Validate(isin);
                }
            }
            return false;
        }
    }
}

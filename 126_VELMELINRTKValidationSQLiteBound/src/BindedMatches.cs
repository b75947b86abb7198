/*
 * Defines a two-argument scalar SQL function named matches that returns whether the first argument
 * matches the regular expression in the second, or null when the first is NULL.
 */
using System.Data.SQLite;
using System;
using System.Text.RegularExpressions;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.Matches
{
    [SQLiteFunction(Name = "matches", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class BindedMatches : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            //No value, return null
            if (args[0] is DBNull)
                return null;

            var evaluatedValue = Convert.ToString(args[0]);
            var regex = Convert.ToString(args[1]);

            // An invalid pattern in the second argument makes Regex.IsMatch throw an
            // ArgumentException.
            return Regex.IsMatch(evaluatedValue, regex);
        }
    }
}

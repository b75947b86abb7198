using System;
using System.Linq;
using System.Data.SQLite;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.Exp
{
    /// <summary>
    /// Class implementing binding of an Exponent function:
    /// a^{b/c}. Returns null when any argument is null.
    /// </summary>
    [SQLiteFunction(Name = "Exp", Arguments = 3, FuncType = FunctionType.Scalar)]
    public class ArithmeticExp : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            // SQL NULL reaches Invoke as DBNull, so one missing argument makes the whole result
            // NULL.
            if (args.Any(x => x is DBNull))
            {
                return null;
            }

            return Math.Pow(Convert.ToDouble(args[0]), Convert.ToDouble(args[1]) / Convert.ToDouble(args[2]));
        }
    }
}

/*
 * Registers twenty-five custom SQL functions on one database connection so that queries run
 * against it can call them. They cover a Matches function, ISIN and LEI checks,
 * interval-arithmetic aggregates, comparisons and arithmetic, and two exponent functions.
 * ValidationService.ValidateReport calls this before it builds the report validator over the same
 * database. A function that a rule formula calls must therefore be bound here first, or the query
 * that uses it cannot run.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.ISIN;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.LEI;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.Matches;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Aggregate;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Scalar;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.Exp;

namespace VELMELIN.Particles.WebAPI.Services.ValidationService.Helpers
{
    /// <summary>
    /// Holds no state, so creating a new instance for each call, as ValidationService does, is
    /// enough.
    /// </summary>
    public class DatabaseHelper
    {
        /// <summary>
        /// Each call creates fresh function objects and binds all of them in sequence. Nothing here
        /// checks whether the database already has them, so each validation run binds them again.
        /// </summary>
        public void BindValidationFunctions(IDatabase database)
        {
            database.BindCustomFunction(new BindedMatches());
            database.BindCustomFunction(new IsIsinSQLiteFunction());
            database.BindCustomFunction(new CheckIsinSQLiteFunction());
            database.BindCustomFunction(new IsLeiSQLiteFunction());
            database.BindCustomFunction(new CheckLeiSQLiteFunction());
            database.BindCustomFunction(new IntervalArithmeticSum());
            database.BindCustomFunction(new IntervalArithmeticMaxAggregating());
            database.BindCustomFunction(new IntervalArithmeticMaxScalar());
            database.BindCustomFunction(new IntervalArithmeticMinAggregating());
            database.BindCustomFunction(new IntervalArithmeticMinScalar());
            database.BindCustomFunction(new IntervalArithmeticGetValue());
            database.BindCustomFunction(new IntervalArithmeticEIOPAGetValueDecimal());
            database.BindCustomFunction(new IntervalArithmeticAbs());
            database.BindCustomFunction(new IntervalArithmeticAdd());
            database.BindCustomFunction(new IntervalArithmeticDivide());
            database.BindCustomFunction(new IntervalArithmeticEqual());
            database.BindCustomFunction(new IntervalArithmeticGreater());
            database.BindCustomFunction(new IntervalArithmeticGreaterEqual());
            database.BindCustomFunction(new IntervalArithmeticLess());
            database.BindCustomFunction(new IntervalArithmeticLessEqual());
            database.BindCustomFunction(new IntervalArithmeticMultiply());
            database.BindCustomFunction(new IntervalArithmeticSubtract());
            database.BindCustomFunction(new IntervalArithmeticUnaryMinus());
            database.BindCustomFunction(new IntervalArithmeticExp());
            database.BindCustomFunction(new ArithmeticExp());
        }
    }
}

using System;
using System.Data.SQLite;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace VELMELIN.Particles.SqliteBoundFunctions
{
    /// <summary>
    /// Binds a System.Data.SQLite function (the ones the web service binds) on a
    /// Microsoft.Data.Sqlite connection, under the name, argument count and kind of its
    /// SQLiteFunction attribute, so both programs run the same rule SQL with the same logic.
    /// </summary>
    internal static class SQLiteFunctionBinder
    {
        internal static SqliteConnection Bind(this SqliteConnection connection, SQLiteFunction function)
        {
            var attribute = function.GetType().GetCustomAttributes(typeof(SQLiteFunctionAttribute), true)
                .Cast<SQLiteFunctionAttribute>().First();

            if (attribute.FuncType == FunctionType.Aggregate)
            {
                // The step number restarts the function's context on the first row of each group.
                connection.CreateAggregate<object, (int Step, object Context), object>(attribute.Name, (0, null),
                    ((int Step, object Context) accumulate, object value) =>
                    {
                        var context = accumulate.Context;
                        function.Step(Arguments(value), accumulate.Step + 1, ref context);
                        return (accumulate.Step + 1, context);
                    },
                    ((int Step, object Context) accumulate) => function.Final(accumulate.Context));

                return connection;
            }

            switch (attribute.Arguments)
            {
                case 1:
                    connection.CreateFunction<object, object>(attribute.Name, a => function.Invoke(Arguments(a)));
                    break;
                case 2:
                    connection.CreateFunction<object, object, object>(attribute.Name, (a, b) => function.Invoke(Arguments(a, b)));
                    break;
                case 3:
                    connection.CreateFunction<object, object, object, object>(attribute.Name, (a, b, c) => function.Invoke(Arguments(a, b, c)));
                    break;
                default:
                    connection.CreateFunction<object>(attribute.Name, args => function.Invoke(Arguments(args)));
                    break;
            }

            return connection;
        }

        /// <summary>
        /// Microsoft.Data.Sqlite hands SQL NULL over as null, System.Data.SQLite as DBNull, which
        /// the functions test for.
        /// </summary>
        private static object[] Arguments(params object[] values) => values.Select(v => v ?? DBNull.Value).ToArray();
    }
}

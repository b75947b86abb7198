/*
 * Exercises SQLiteDatabase on a temporary file, named by a fresh GUID for each test-class instance
 * and deleted in Dispose. The tests cover positional ? parameters and a scalar function bound from
 * an SQLiteFunction subclass. They also check that an object that is not such a function is
 * refused, and that a call after disposal throws ObjectDisposedException.
 */
using System.Data.SQLite;
using VELMELIN.DAL.Connector;
using VELMELIN.DAL.Connector.SQLite;
using Xunit;

namespace VELMELIN.Tests.Foundation
{
    public class SQLiteDatabaseTests : IDisposable
    {
        private readonly string _path = Path.Combine(Path.GetTempPath(), $"velmelin-{Guid.NewGuid():N}.db");

        /// <summary>
        /// The attribute supplies the SQL name "twice" and its single argument.
        /// </summary>
        [SQLiteFunction(Name = "twice", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class TwiceFunction : SQLiteFunction
        {
            /// <summary>
            /// Convert.ToInt64 accepts the boxed SQLite integer whatever its CLR type; row "a" with
            /// Amount 20 gives 40.
            /// </summary>
            public override object Invoke(object[] args) => Convert.ToInt64(args[0]) * 2;
        }

        [Fact]
        public void RunsParameterisedQueriesAndBoundFunctionsOnAFile()
        {
            using (IDatabase database = new SQLiteDatabase($"Data Source={_path}"))
            {
                database.ExecuteNonQuery("CREATE TABLE Item(ID INTEGER PRIMARY KEY, Name TEXT, Amount INTEGER)");
                database.ExecuteNonQuery("INSERT INTO Item(Name, Amount) VALUES(?, ?)", "a", 20L);
                database.ExecuteNonQuery("INSERT INTO Item(Name, Amount) VALUES(?, ?)", "b", 1L);
                database.BindCustomFunction(new TwiceFunction());

                Assert.Equal(40L, database.ExecuteScalar<long>("SELECT twice(Amount) FROM Item WHERE Name = ?", "a"));
                // Both amounts, 20 and 1, exceed 0, so both names come back, sorted by the ORDER
                // BY.
                using var reader = database.ExecuteReader("SELECT Name FROM Item WHERE Amount > ? ORDER BY Name", 0L);
                var names = new List<string>();
                while (reader.Read()) names.Add(reader.GetString(0));
                Assert.Equal(new[] { "a", "b" }, names);
            }
        }

        [Fact]
        public void RefusesForeignFunctionsAndUseAfterDispose()
        {
            var database = new SQLiteDatabase($"Data Source={_path}");
            // A string is not an SQLiteFunction, so binding it is expected to fail with
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => database.BindCustomFunction("not a function"));
            database.Dispose();
            Assert.Throws<ObjectDisposedException>(() => database.ExecuteNonQuery("SELECT 1"));
        }

        public void Dispose()
        {
            if (File.Exists(_path)) File.Delete(_path);
        }
    }
}

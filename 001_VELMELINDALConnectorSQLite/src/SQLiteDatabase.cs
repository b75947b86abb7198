/*
 * Wraps one SQLite connection, opened in the constructor and kept for the object's lifetime,
 * behind the IDatabase interface. Every query helper builds its command through CreateCommand,
 * which binds the argument array as parameters, and disposes that command once it finishes. Except
 * Dispose, each public member calls CheckIsDisposed first, so any use after Dispose throws
 * ObjectDisposedException. Custom SQL functions are bound to this same connection, so they last
 * only as long as it does.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace VELMELIN.DAL.Connector.SQLite
{
    public class SQLiteDatabase : IDatabase
    {
        readonly SQLiteConnection _connection;
        private readonly string _connectionString;
        private bool _isDisposed;

        public SQLiteDatabase(string connectionString)
        {
            _connectionString = connectionString;
            // The connection is opened right away, so a bad connection string or an unreachable
            // file fails here rather than at the first query.
            _connection = new SQLiteConnection(ConnectionString);
            Connection.Open();
            // SQLite turns foreign key enforcement off for each new connection, so it is switched
            // on here for the whole lifetime of this one.
            ExecuteNonQuery("PRAGMA foreign_keys = ON");
        }

        public SQLiteConnection Connection
        {
            get
            {
                CheckIsDisposed();
                return _connection;
            }
        }

        public string ConnectionString
        {
            get
            {
                CheckIsDisposed();
                return _connectionString;
            }
        }

        public DatabaseType DatabaseType
        {
            get
            {
                CheckIsDisposed();
                return DatabaseType.SQLite;
            }
        }

        [Obsolete]
        public DbmsType DbmsType
        {
            get
            {
                CheckIsDisposed();
                return DbmsType.SQLite;
            }
        }


        /// <inheritdoc />
        public IDbCommand CreateCommand()
        {
            CheckIsDisposed();
            return Connection.CreateCommand();
        }


        /// <inheritdoc />
        public IDbCommand CreateCommand(string query, params object[] parameters)
        {
            CheckIsDisposed();
            var command = Connection.CreateCommand();
            command.CommandText = query;
            // Parameters get no names and are added in array order. An empty array leaves the
            // command with no parameters.
            foreach (var parameter in parameters)
            {
                var p = command.CreateParameter();
                p.Value = parameter;
                command.Parameters.Add(p);
            }
            return command;
        }

        /// <inheritdoc />
        public IDbTransaction CreateTransaction(IsolationLevel isolationLevel = IsolationLevel.ReadCommitted)
        {
            CheckIsDisposed();
            return Connection.BeginTransaction(isolationLevel);
        }

        /// <inheritdoc />
        public void ExecuteNonQuery(string query, params object[] parameters)
        {
            CheckIsDisposed();
            using (var command = CreateCommand(query, parameters))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <inheritdoc />
        public T ExecuteScalar<T>(string query, params object[] parameters)
        {
            CheckIsDisposed();
            using (var command = CreateCommand(query, parameters))
            {
                // This is a direct cast of the boxed result, so T must match the runtime type
                // exactly. For example, a boxed Int64 read as ExecuteScalar<int> throws
                // InvalidCastException. A null result with a value-type T throws
                // NullReferenceException.
                return (T)command.ExecuteScalar();
            }
        }

        /// <inheritdoc />
        public IDataReader ExecuteReader(string query, params object[] parameters)
        {
            CheckIsDisposed();
            using (var command = CreateCommand(query, parameters))
            {
                // The caller owns the returned reader and must dispose it.
                return command.ExecuteReader();
            }
        }

        /// <inheritdoc />
        [Obsolete]
        public IEnumerable<DataRow> GetQueryDataRows(string query, params object[] parameters)
        {
            CheckIsDisposed();
            using (var command = CreateCommand(query, parameters))
            {
                return GetQueryDataRows(command);
            }
        }

        [Obsolete]
        public IEnumerable<DataRow> GetQueryDataRows(IDbCommand command)
        {
            CheckIsDisposed();
            // ConvertCommand returns the same instance it is given, so the caller's command is
            // disposed when this call ends.
            using (var sqLiteCommand = ConvertCommand(command))
            {
                var table = new DataTable();
                using (var reader = sqLiteCommand.ExecuteReader(CommandBehavior.SingleResult))
                {
                    // All rows are loaded into the table before the reader closes, so the returned
                    // rows stay usable after the command is disposed.
                    table.Load(reader);
                }
                return table.Rows.Cast<DataRow>();
            }
        }


        [Obsolete]
        private SQLiteCommand ConvertCommand(IDbCommand command)
        {
            CheckIsDisposed();
            if (command is SQLiteCommand sqLiteCommand)
                return sqLiteCommand;

            // Only SQLiteCommand instances are accepted. Any other IDbCommand implementation is
            // rejected.
            throw new ArgumentException("Command is not SQLiteCommand", "command");
        }

        /// <inheritdoc />
        public void Dispose()
        {
            if (!_isDisposed)
            {
                // The flag is set only after this line because the Connection getter throws once
                // _isDisposed is true. A second call to Dispose does nothing.
                Connection?.Dispose();
                _isDisposed = true;
                // This is a workaround for the file handling issue in native libraries.
                // https://system.data.sqlite.org/index.html/wiki/HOWTO+delete+the+database+file
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();

            }
        }

        private void CheckIsDisposed()
        {
            if (_isDisposed)
            {
                // ToString() gives the type name unless it is overridden, and that name becomes
                // the exception's object name.
                throw new ObjectDisposedException(ToString());
            }
        }

        /// <inheritdoc />
        public void BindCustomFunction(object customFunction)
        {
            CheckIsDisposed();

            if (customFunction is SQLiteFunction function)
            {
                // Because the static type is now SQLiteFunction, this call resolves to the private
                // overload rather than back to this method.
                BindCustomFunction(function);
            }
            else
            {
                // A null argument reaches this branch too, and the message then shows an empty
                // type.
                throw new ArgumentException($"Function of type {customFunction?.GetType()} is not supported.");
            }
        }

        private void BindCustomFunction(SQLiteFunction sqliteFunction)
        {
            // The attribute is looked up on the function's runtime type, including inherited ones.
            // First() throws InvalidOperationException when the type has none.
            var attribute = sqliteFunction.GetType().GetCustomAttributes(typeof(SQLiteFunctionAttribute), true)
                .Cast<SQLiteFunctionAttribute>().First();
            Connection.BindFunction(attribute, sqliteFunction);
        }

        /// <inheritdoc />
        [Obsolete]
        public void BindUserDefinedSQLiteFunction(object SQLiteFunction)
        {
            CheckIsDisposed();
            BindCustomFunction(SQLiteFunction);
        }
    }
}

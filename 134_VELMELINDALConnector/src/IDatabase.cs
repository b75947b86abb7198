using System;
using System.Collections.Generic;
using System.Data;

namespace VELMELIN.DAL.Connector
{
    /// <summary>
    /// A database connection held for the object's lifetime (implemented by SQLiteDatabase).
    /// </summary>
    public interface IDatabase : IDisposable
    {
        string ConnectionString { get; }

        DatabaseType DatabaseType { get; }

        [Obsolete]
        DbmsType DbmsType { get; }

        /// <summary>Creates an empty command on the connection.</summary>
        IDbCommand CreateCommand();

        /// <summary>Creates a command whose parameters are bound by position.</summary>
        IDbCommand CreateCommand(string query, params object[] parameters);

        IDbTransaction CreateTransaction(IsolationLevel isolationLevel = IsolationLevel.ReadCommitted);

        void ExecuteNonQuery(string query, params object[] parameters);

        T ExecuteScalar<T>(string query, params object[] parameters);

        IDataReader ExecuteReader(string query, params object[] parameters);

        [Obsolete]
        IEnumerable<DataRow> GetQueryDataRows(string query, params object[] parameters);

        [Obsolete]
        IEnumerable<DataRow> GetQueryDataRows(IDbCommand command);

        /// <summary>Binds a user-defined function of the database's provider to the connection.</summary>
        void BindCustomFunction(object customFunction);

        [Obsolete]
        void BindUserDefinedSQLiteFunction(object SQLiteFunction);
    }
}

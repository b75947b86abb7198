/*
 * Wraps the in-memory DDS repository so that committed changes are also written to a database,
 * using the given query builder for the SQL. The constructor makes sure the T__FactProperty table
 * exists. CommitChanges saves to the database first and only then lets the in-memory base class
 * commit.
 */
using System;
using System.Collections.Generic;
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DDS.Repository.Exception;
using VELMELIN.RTK.DDS.Repository.Implementation.Database.Query;
using VELMELIN.RTK.DDS.Repository.Implementation.InMemory;

namespace VELMELIN.RTK.DDS.Repository.Implementation.Database
{
    public class DatabaseDDSRepository : InMemoryDDSRepository
    {
        private readonly IDatabase _database;		
        private readonly IQueryBuilder _queryBuilder;

        public DatabaseDDSRepository(IDDSRepositoryCode code, IDatabase database, IEnumerable<string> factColumns, IEnumerable<string> contextColumns, IEnumerable<string> multiCurrencyColumns, IQueryBuilder queryBuilder) : base(code: code, factColumns: factColumns, contextColumns: contextColumns, multiCurrencyColumns: multiCurrencyColumns)
        {
            _database = database;			
            _queryBuilder = queryBuilder;

            // Probes for T__FactProperty with a plain SELECT. Any failure is taken to mean the
            // table is missing, so an error of any other kind also leads to the CREATE statement
            // being run.
            try
            {
                database.ExecuteNonQuery(@"SELECT * FROM [T__FactProperty];");
            }
            catch
            {
                database.ExecuteNonQuery(
                    "CREATE TABLE IF NOT EXISTS T__FactProperty (\r\n" +
                    "    PK_ID      INTEGER NOT NULL,\r\n" +
                    "    TableCode  STRING  NOT NULL,\r\n" +
                    "    ColumnCode STRING  NOT NULL,\r\n" +
                    "    Currency   INTEGER,\r\n" +
                    "    PRIMARY KEY (\r\n" +
                    "        PK_ID,\r\n" +
                    "        TableCode,\r\n" +
                    "        ColumnCode\r\n" +
                    "    ));");
            }
        }

        /// <summary>
        /// base.CommitChanges is reached only after the saver succeeded; if the save throws, the
        /// base commit is skipped.
        /// </summary>
        public override void CommitChanges()
        {
            try
            {
                DatabaseSaver databaseSaver = new DatabaseSaver(_database, _queryBuilder);
                if (!databaseSaver.SaveChanges(this))
                    throw new UnableToSaveDataToDatabaseException();

                base.CommitChanges();
            }
            catch (System.Exception e)
            {
                // Every exception is wrapped into a new UnableToSaveDataToDatabaseException,
                // including the one thrown just above for a false result.
                throw new UnableToSaveDataToDatabaseException(e);
            }
        }
    }
}

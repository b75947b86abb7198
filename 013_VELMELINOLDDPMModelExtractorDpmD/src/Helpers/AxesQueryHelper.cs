using System.Data;
using VELMELIN.DAL.Connector;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Queries;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers
{
    /// <see cref="IAxesQueryHelper"/>
    public class AxesQueryHelper : IAxesQueryHelper
    {
        /// <summary>
        /// PRAGMA statement to obtain the list of columns
        /// </summary>
        private const string SQLITE_PRAGMA_AXIS_TABLE_INFO = "SELECT name FROM pragma_table_info('mAxis');";
        private IQuerySet _querySet;
        private IDatabase _dbConnector;

        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="querySet"></param>
        /// <param name="dbConnector"></param>
        public AxesQueryHelper(IQuerySet querySet, IDatabase dbConnector)
        {
            _querySet = querySet;
            _dbConnector = dbConnector;
        }

        /// <see cref="IAxesQueryHelper.GetAxesQuery"/>
        public string GetAxesQuery()
        {
            if(_querySet is SQLiteEiopaQueries && _dbConnector.DbmsType == DbmsType.Sqlite)
            {
                using (IDataReader dr = _dbConnector.ExecuteReader(SQLITE_PRAGMA_AXIS_TABLE_INFO))
                {
                    // Every column name is scanned; as soon as OptionalKey is found the query that
                    // selects it is returned.
                    while (dr.Read())
                    {
                        //check to make sure we're working with a schema > v1.3
                        if (dr.GetString(0) == "OptionalKey") return ((SQLiteEiopaQueries)_querySet).AxesWithOptionalKeyColumnQuery;
                    }
                }
            }
            // Used for other databases and for SQLite schemas without OptionalKey, so mAxis rows
            // there leave OptionalKey null.
            return _querySet.AxesQuery;
        }
    }
}

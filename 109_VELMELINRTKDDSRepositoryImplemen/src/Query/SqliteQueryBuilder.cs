/*
 * Implements the query-builder contract by handing each operation to a dedicated builder that is
 * created once in the constructor. The constructor groups the structure's fact columns by fact
 * table into one lookup. It passes that lookup, with the database and code, to the insert, update
 * and read builders. The delete builder receives only the database and the structure.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DDS.Structure.Model;

namespace VELMELIN.RTK.DDS.Repository.Implementation.Database.Query
{
    public class SqliteQueryBuilder : IQueryBuilder
    {
        private readonly InsertQueryBuilder _insertQueryBuilder;

        private readonly UpdateQueryBuilder _updateQueryBuilder;

        private readonly DeleteQueryBuilder _deleteQueryBuilder;

        private readonly GetDataQueryBuilder _getDataQueryBuilder;
        
        public SqliteQueryBuilder(IDatabase database, IDDSRepositoryCode code, IDDSStructure ddsStructure)
        {
            // This one lookup instance is shared, so insert, update and read all see the same fact
            // tables and the same column groups.
            var tableToColumnMapping = ddsStructure.FactColumns.ToLookup(x => x.FactTableName, x => x);
            _insertQueryBuilder = new InsertQueryBuilder(ddsStructure, tableToColumnMapping, database, code);
            _updateQueryBuilder = new UpdateQueryBuilder(database, code, ddsStructure, tableToColumnMapping);
            _deleteQueryBuilder = new DeleteQueryBuilder(database, ddsStructure);
            _getDataQueryBuilder = new GetDataQueryBuilder(database, code, ddsStructure, tableToColumnMapping);
        }

        public IDbCommand InsertRow(IDDSRow row) => _insertQueryBuilder.InsertRow(row);

        public IDbCommand UpdateRow(IDDSRow row) => _updateQueryBuilder.UpdateRow(row);

        public IDbCommand DeleteRow(IDDSRow row) => _deleteQueryBuilder.DeleteRow(row);

        public IDbCommand GetContextData() => _getDataQueryBuilder.GetContextData();

        public IEnumerable<IDbCommand> GetFactData() => _getDataQueryBuilder.GetFactData();

        /// <summary>
        /// Forwards to GetCurrencyData on the read builder.
        /// </summary>
        public IDbCommand GetMultiCurrencyData() => _getDataQueryBuilder.GetCurrencyData();
    }
}

/*
 * Builds the command that removes one stored row from the context table, from every fact table of
 * the structure and from T__FactProperty for each multi-currency column.
 */
using System.Data;
using System.Linq;
using System.Text;
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DDS.Structure.Model;

namespace VELMELIN.RTK.DDS.Repository.Implementation.Database.Query
{
    internal sealed class DeleteQueryBuilder
    {
        #region Fields
        private readonly IDatabase _database;
        private readonly IDDSStructure _ddsStructure;
        #endregion

        #region Constructor
        public DeleteQueryBuilder(IDatabase database, IDDSStructure ddsStructure)
        {
            _database = database;
            _ddsStructure = ddsStructure;
        }
        #endregion

        public IDbCommand DeleteRow(IDDSRow row)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine(@"DELETE FROM [" + _ddsStructure.ContextTableName + "] WHERE PK_ID = @id;");
            // Several fact columns can share a table, so table names are de-duplicated to issue
            // one DELETE per table.
            foreach (string factTableName in _ddsStructure.FactColumns.Select(fc => fc.FactTableName).Distinct())
                stringBuilder.AppendLine(@"DELETE FROM [" + factTableName + "] WHERE PK_ID = @id;");

            foreach (var currencyCol in _ddsStructure.FactColumns.Where(x => x.IsMultiCurrency))
            {
                // T__FactProperty records are keyed by PK_ID, table code and column code, so each
                // multi-currency column needs its own filter.
                stringBuilder.AppendLine(@"DELETE FROM [T__FactProperty] WHERE [PK_ID] = @id AND [TableCode] = '" + currencyCol.FactTableName + "' AND [ColumnCode] = '" + currencyCol.ColumnName + "';");
            }

            IDbCommand command = _database.CreateCommand();
            command.CommandText = stringBuilder.ToString();

            // All statements in the script share the single id parameter, set from row.ID.
            IDbDataParameter parameter = command.CreateParameter();
            parameter.ParameterName = "id";
            parameter.Value = row.ID;
            command.Parameters.Add(parameter);

            return command;
        }
    }
}

/*
 * Builds one command that updates a row in its context table, in each fact table, and in the
 * currency entries of its multi-currency columns. Helper methods append one UPDATE statement per
 * table and add the matching values to a shared list. They also advance a shared placeholder
 * counter by reference. UpdateRow then binds the values in list order.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DDS.Structure.Model;

namespace VELMELIN.RTK.DDS.Repository.Implementation.Database.Query
{
    internal sealed class UpdateQueryBuilder
    {
        private readonly IDatabase _database;
        
        private readonly IDDSRepositoryCode _code;

        private readonly IDDSStructure _ddsStructure;

        private readonly ILookup<string, IDDSFactColumn> _tableToColumnMapping;

        public UpdateQueryBuilder(IDatabase database, IDDSRepositoryCode code, IDDSStructure ddsStructure, ILookup<string, IDDSFactColumn> tableToColumnMapping)
        {
            _database = database;
            _code = code;
            _ddsStructure = ddsStructure;
            _tableToColumnMapping = tableToColumnMapping;
        }

        public IDbCommand UpdateRow(IDDSRow row)
        {
            var query = new StringBuilder();
            var values = new List<object>();
            // Next placeholder number. It is passed by reference so that numbering continues
            // across every statement in the command text.
            var i = 1;

            // Skipped when there are no context columns, because the helper would otherwise emit a
            // SET clause with nothing in it.
            if (_ddsStructure.ContextColumns.Any())
            {
                query.AppendLine(GetUpdateQuery(row, values, _ddsStructure.ContextTableName, _ddsStructure.ContextColumns, ref i));
            }

            foreach (var factTableMapping in _tableToColumnMapping)
            {
                query.AppendLine(GetUpdateQuery(row, values, factTableMapping.Key, factTableMapping, ref i));
            }

            query.AppendLine(GetMultiCurrencyUpdateQuery(row, values, _ddsStructure.FactColumns.Where(x => x.IsMultiCurrency), ref i));
            
            // Starts at 1 like i, so the k-th value in the list gets @pk and matches the
            // placeholder written into the text.
            var parameterCounter = 1;

            var command = _database.CreateCommand();
            command.CommandText = query.ToString();
            
            foreach (var value in values)
            {
                var parameter = command.CreateParameter();
                parameter.ParameterName = $"@p{parameterCounter}";
                parameter.Value = value;
                command.Parameters.Add(parameter);
                parameterCounter++;
            }
            return command;
        }

        private string GetUpdateQuery(IDDSRow row, List<object> values, string tableName, IEnumerable<IDDSColumn> columns, ref int i)
        {
            var columnValueTokens = new List<string>();
            
            foreach (var column in columns)
            {
                columnValueTokens.Add($"[{column.ColumnName}] = @p{i}");
                values.Add(row[column.ColumnName]);
                
                i++;
            }
            // The row ID is added after the column values and takes the next number for the WHERE
            // clause. For example, two columns take @p1 and @p2, the ID takes @p3, and the next
            // table starts at @p4.
            values.Add(row.ID);
            var updateQuery = $"UPDATE [{tableName}] SET{string.Join(", ", columnValueTokens)} WHERE [PK_ID] = @p{i};";
            i++;

            return updateQuery;
        }

        private string GetMultiCurrencyUpdateQuery(IDDSRow row, List<object> values, IEnumerable<IDDSFactColumn> multiCurrencyColumns, ref int i)
        {
            var query = new List<string>();
            foreach (var multiCurrencyColumn in multiCurrencyColumns)
            {
                // Each i++ is evaluated left to right, so Currency, PK_ID, TableCode and
                // ColumnCode get four consecutive numbers that match the four values added below.
                query.Add($"UPDATE [T__FactProperty] SET [Currency] = @p{i++} WHERE [PK_ID] = @p{i++} AND [TableCode] = @p{i++} AND [ColumnCode] = @p{i++};");
                values.Add(row.GetCurrency(multiCurrencyColumn.ColumnName));
                values.Add(row.ID);
                values.Add(multiCurrencyColumn.FactTableName);
                values.Add(multiCurrencyColumn.ColumnName);
            }

            // With no multi-currency columns this returns an empty string, and UpdateRow appends
            // only a blank line.
            return string.Join(" ", query);
        }
    }
}

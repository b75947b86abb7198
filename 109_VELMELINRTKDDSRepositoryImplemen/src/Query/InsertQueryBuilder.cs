/*
 * Builds one SQLite script that inserts a new DDS row into the context table, every fact table and
 * T__FactProperty, and returns the new PK_ID. The context insert stores last_insert_rowid() in a
 * temporary PK_ID_STORAGE table, and every later insert selects PK_ID from it, so all tables share
 * the same key. A single counter, passed by ref through the helpers, numbers the @p parameters.
 * The values list collects their values in the same order, and InsertRow binds them at the end.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DDS.Structure.Model;

namespace VELMELIN.RTK.DDS.Repository.Implementation.Database.Query
{
    internal sealed class InsertQueryBuilder
    {
        #region Fields
        private readonly IDDSStructure _ddsStructure;
        private readonly ILookup<string, IDDSFactColumn> _tableToColumnMapping;
        private readonly IDatabase _database;
        private readonly IDDSRepositoryCode _code;
        #endregion

        #region Constructor
        public InsertQueryBuilder(IDDSStructure ddsStructure, ILookup<string, IDDSFactColumn> tableToColumnMapping,
            IDatabase database, IDDSRepositoryCode code)
        {
            _ddsStructure = ddsStructure;
            _tableToColumnMapping = tableToColumnMapping;
            _database = database;
            _code = code;
        }
        #endregion

        public IDbCommand InsertRow(IDDSRow row)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // Recreating the temporary table empties it, so it holds only this row's PK_ID and
            // each INSERT ... SELECT below adds exactly one record.
            stringBuilder.AppendLine("DROP TABLE IF EXISTS [PK_ID_STORAGE]; CREATE TEMPORARY TABLE [PK_ID_STORAGE] (PK_ID INTEGER);");

            List<object> values = new List<object>();
            // Example: with two context columns, one fact table of one column and one
            // multi-currency column, the instance is @p1, the context values are @p2 and @p3, the
            // fact value is @p4 and the currency is @p5.
            int i = 1;

            stringBuilder.AppendLine(GetInsertContextQuery(row, values, _ddsStructure.ContextTableName,
                _ddsStructure.ContextColumns, ref i));

            foreach (IGrouping<string, IDDSFactColumn> mapping in _tableToColumnMapping)
            {
                stringBuilder.AppendLine(GetInsertFactTable(row, values, mapping.Key, mapping, ref i));
            }

            if (_ddsStructure.FactColumns.Any(x => x.IsMultiCurrency))
                stringBuilder.AppendLine(
                    GetInsertMultiCurrenciesQuery(_ddsStructure.FactColumns.Where(x => x.IsMultiCurrency), row, ref i,
                        values));

            // This final result is what DatabaseSaver reads as the row's new InternalID.
            stringBuilder.AppendLine("SELECT [PK_ID] FROM [PK_ID_STORAGE];");

            IDbCommand command = _database.CreateCommand();
            command.CommandText = stringBuilder.ToString();

            // Values were added in the same order as the counter advanced, so the j-th value
            // matches @pj.
            int j = 1;
            foreach (var value in values)
            {
                IDbDataParameter parameter = command.CreateParameter();
                parameter.ParameterName = $"@p{j}";
                parameter.Value = value;
                command.Parameters.Add(parameter);
                j++;
            }

            return command;
        }

        private string GetInsertContextQuery(IDDSRow row, List<object> values, string contextTableName,
            IEnumerable<IDDSColumn> columns, ref int i)
        {
            // INSTANCE is always the first context column and takes the current counter value.
            var columnNames = new List<string>(){"[INSTANCE]"};
            var paramNames = new List<string>();
            values.Add(_code.InstanceID);
            paramNames.Add($"@p{i}");
            i++;

            foreach (var column in columns)
            {
                columnNames.Add($"[{column.ColumnName}]");
                values.Add(row[column.ColumnName]);
                paramNames.Add($"@p{i}");
                i++;
            }

            var queryBuilder = new StringBuilder();
            queryBuilder.AppendLine(
                $"INSERT INTO [{contextTableName}] ({string.Join(", ", columnNames)}) VALUES ({string.Join(", ", paramNames)});");
            // last_insert_rowid() gives the rowid of the context insert just run on this
            // connection.
            queryBuilder.AppendLine(
                $"INSERT INTO [PK_ID_STORAGE] (PK_ID) VALUES (last_insert_rowid());");

            return queryBuilder.ToString();
        }

        private string GetInsertFactTable(IDDSRow row, List<object> values, string factTableName,
            IEnumerable<IDDSFactColumn> columns, ref int i)
        {
            List<string> columnNames = new List<string>();
            List<object> columnValues = new List<object>();
            List<string> paramNames = new List<string>();

            foreach (IDDSFactColumn column in columns)
            {
                columnNames.Add($"[{column.ColumnName}]");

                columnValues.Add(row[column.ColumnName]);
                paramNames.Add($"@p{i}");
                i++;
            }

            values.AddRange(columnValues);

            // The fact table's PK_ID comes from the temporary table instead of a parameter.
            return $"INSERT INTO [{factTableName}] ([PK_ID], {string.Join(", ", columnNames)})" +
                   $" SELECT PK_ID, {string.Join(", ", paramNames)} FROM [PK_ID_STORAGE];";
        }

        private string GetInsertMultiCurrenciesQuery(IEnumerable<IDDSFactColumn> multiCurrencyColumns,
            IDDSRow ddsRow, ref int i, List<object> values)
        {
            StringBuilder sb = new StringBuilder();
            foreach (IDDSFactColumn column in multiCurrencyColumns)
            {
                // Columns are inserted by position: PK_ID, table code, column code, then the
                // currency taken from the row.
                sb.AppendLine(
                    $"INSERT INTO [T__FactProperty] SELECT PK_ID, '{column.FactTableName}', '{column.ColumnName}', @p{i}" +
                    $" FROM [PK_ID_STORAGE];");
                values.Add(ddsRow.GetCurrency(column.ColumnName));
                i++;
            }
            return sb.ToString();
        }
    }
}

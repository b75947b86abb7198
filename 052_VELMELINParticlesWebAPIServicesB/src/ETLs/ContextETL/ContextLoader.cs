/*
 * Writes one context row into the target database and returns its ID. CreateContextInsert builds a
 * two-statement SQLite batch: an INSERT OR IGNORE of the mapped columns, then a SELECT of the ID
 * of the row whose columns equal those same values. If an equal row already exists, the batch
 * returns that row's ID instead of adding a new one. LoadContext runs the batch and reads the
 * first column of the first result row.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using VELMELIN.DAL.Connector;

namespace VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.ContextETL
{
    internal class ContextLoader
    {
        private IDbCommand CreateContextInsert(Dictionary<string, object> columnValueMapping, IDatabase targetDatabase)
        {
            var command = targetDatabase.CreateCommand();

            var commandText = new StringBuilder("INSERT OR IGNORE INTO Context");
            commandText.AppendLine($"({string.Join(",", columnValueMapping.Keys)})");
            commandText.AppendLine($"VALUES ({string.Join(",", columnValueMapping.Keys.Select(x => $"@{x}"))});");

            // This lookup runs even when the insert was ignored, which is how an existing row's ID
            // gets returned.
            commandText.AppendLine("SELECT ID FROM Context WHERE ");

            List<string> conditions = new List<string>();

            foreach (var column in columnValueMapping)
            {
                var columnValue = column.Value;
                // Null is matched with IS NULL, because "= NULL" never matches
                // in SQL.
                if (columnValue == null)
                {
                    conditions.Add($"{column.Key} IS NULL");
                }
                else
                {
                    conditions.Add($"{column.Key} == @{column.Key}");
                }

                // A parameter is added for null values too, even though the IS NULL condition does
                // not use it.
                var parameter = command.CreateParameter();
                parameter.ParameterName = $"@{column.Key}";
                parameter.Value = column.Value;
                command.Parameters.Add(parameter);
            }


            commandText.AppendLine($"{string.Join(" and ", conditions)};");
            command.CommandText = commandText.ToString();

            return command;
        }


        public int LoadContext(Dictionary<string, object> columnValueMapping, IDatabase targetDatabase)
        {
            using (var command = CreateContextInsert(columnValueMapping, targetDatabase))
            {
                using (var reader = command.ExecuteReader())
                {
                    // The result of Read is not checked, so GetInt32 needs the SELECT to have
                    // matched a row.
                    reader.Read();
                    return reader.GetInt32(0);
                }
            }
        }
    }
}

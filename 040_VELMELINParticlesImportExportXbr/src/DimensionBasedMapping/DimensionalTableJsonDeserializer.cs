/*
 * Turns the JSON for one table template into a TableJson. The ReadOnlyMemory overload parses the
 * bytes into a JsonDocument and hands its root to the JsonElement overload. That overload reads
 * the namespace map and the single table template's columns, then splits the columns into the
 * "datapoint" property groups, the "factValue" column and the names of all other columns.
 */
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.Interfaces;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA;
using System.Text.Json;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.DimensionBasedMapping
{
    public class DimensionalTableJsonDeserializer : ITableJsonDeserializer
    {
        public TableJson Deserialize(ReadOnlyMemory<byte> jsonText)
        {
            // The document is disposed when this method returns, so all needed data must be copied
            // out during the nested call. JsonSerializer does that by building new objects.
            using var doc = JsonDocument.Parse(jsonText);
            return Deserialize(doc.RootElement);
        }

        public TableJson Deserialize(JsonElement rootElement)
        {
            var namespaces = JsonSerializer.Deserialize<IReadOnlyDictionary<string, string>>(rootElement.GetProperty("documentInfo").GetProperty("namespaces"));
            // Single() throws unless "tableTemplates" holds exactly one property. Its name becomes
            // the table name.
            var tableTemplate = rootElement.GetProperty("tableTemplates").EnumerateObject().Single();
            var columnsValue = tableTemplate.Value.GetProperty("columns");
            var columns = JsonSerializer.Deserialize<IReadOnlyDictionary<string, JsonElement>>(columnsValue);
            // Both "datapoint" and "factValue" are required column keys. The indexer throws
            // KeyNotFoundException if either is absent.
            var datapointDic = JsonSerializer.Deserialize<IReadOnlyDictionary<string, DataPointJson>>(columns["datapoint"].GetProperty("propertyGroups"), Constants.CamelCaseSerializerOptions);
            var factValue = JsonSerializer.Deserialize<FactValueJson>(columns["factValue"], Constants.CamelCaseSerializerOptions);
            // This runs lazily over the column keys. It yields every column name except the two
            // handled above.
            var other = columns.Keys.Where(key => key != "datapoint" && key != "factValue");

            return new TableJson(tableTemplate.Name, datapointDic, factValue, other, namespaces);
        }
    }
}

/*
 * Parses a JSON document that holds exactly one table template and builds a TableJson from it.
 * Columns that carry dimensions become data points, while the names of columns without dimensions
 * are passed on as the table's other columns, which the mapper matches to context columns. The
 * namespaces under documentInfo are handed through as they are.
 */
using System.Linq;
using System.Text.Json;
using System.Collections.Generic;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.Interfaces;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.RowColumnBasedMapping
{
    public class RCTableJsonDeserializer : ITableJsonDeserializer
    {
        public TableJson Deserialize(System.ReadOnlyMemory<byte> jsonText)
        {
            using var json = JsonDocument.Parse(jsonText);
            return Deserialize(json.RootElement);
        }

        /// <summary>
        /// GetProperty throws if documentInfo, namespaces, tableTemplates or columns is absent.
        /// </summary>
        public TableJson Deserialize(JsonElement rootElement)
        {
            var namespaces = JsonSerializer.Deserialize<IReadOnlyDictionary<string, string>>(rootElement.GetProperty("documentInfo").GetProperty("namespaces"));
            // Single throws unless there is exactly one template.
            var template = rootElement.GetProperty("tableTemplates").EnumerateObject().Single();
            var columnJson = template.Value.GetProperty("columns");
            var dataPoints = JsonSerializer.Deserialize<IReadOnlyDictionary<string, DataPointJson>>(columnJson, Constants.CamelCaseSerializerOptions);
            return new TableJson(
                template.Name,
                dataPoints.Where(x => x.Value.Dimensions != null).ToDictionary(x => x.Key, x => x.Value),
                null!,
                dataPoints.Where(x => x.Value.Dimensions == null).Select(x => x.Key),
                namespaces);
        }
    }
}

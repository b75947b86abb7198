/*
 * Immutable positional record for one table, holding its name, string-keyed data points, a fact
 * value, extra column names and string-to-string namespace mappings.
 */
using System.Collections.Generic;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA
{
    public record TableJson(
        string Name,
        IReadOnlyDictionary<string, DataPointJson> DataPoints,
        FactValueJson FactValue,
        IEnumerable<string> OtherColumnsNames,
        IReadOnlyDictionary<string, string> Namespaces);
}

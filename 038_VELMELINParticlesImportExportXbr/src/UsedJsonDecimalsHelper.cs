/*
 * Collects the distinct decimals values of all datapoints across the table mappings, skipping
 * nulls and trimming every leading '$'; "$d" found in two tables yields a single "d".
 */
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Export;

public class UsedJsonDecimalsHelper : IUsedJsonDecimalsHelper
{
    public IEnumerable<string> GetUsedJsonDecimals(IEnumerable<CsvTableMapping> csvTablesMapping)
        => csvTablesMapping
            .SelectMany(table => table.Json.DataPoints.Values
                .Select(dp => dp.Decimals)
                .Where(@decimal => @decimal != null)
                .Select(@decimal => @decimal!.TrimStart('$'))
            )
            .ToHashSet();
}

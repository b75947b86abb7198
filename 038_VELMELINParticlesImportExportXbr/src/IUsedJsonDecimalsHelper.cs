/*
 * Collects the decimal variable names referenced by the datapoints of the given table mappings.
 */
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Export;

public interface IUsedJsonDecimalsHelper
{
    IEnumerable<string> GetUsedJsonDecimals(IEnumerable<CsvTableMapping> csvTablesMapping);
}

using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;

/// <summary>
/// Matches CSV tables of a module's JSON to the DDS structures they can fill.
/// </summary>
public interface ITableDdsMapper
{
    /// <summary>
    /// Given the table of the json module file and the dds structures, returns an enumerable of csv table mappings for each combination of CSV table and Dds structure that fulfill the criteria.
    /// </summary>
    IEnumerable<CsvTableMapping> GetCsvTablesMapping(IEnumerable<IDdsStructure> ddsStructures, ModuleJson moduleJson);
}

/*
 * Pairs the DDS structures that share one table JSON with that parsed JSON and its CSV file name;
 * each property only exposes its constructor argument.
 */
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;

public sealed record CsvTableMapping(IEnumerable<IDdsStructure> DdsStructures, string CsvFileName, TableJson Json)
{
    public IEnumerable<IDdsStructure> DdsStructures { get; } = DdsStructures;
    public string CsvFileName { get; } = CsvFileName;
    public TableJson Json { get; } = Json;
}

/*
 * Bundles fact columns, string-keyed context columns and the DDS structure they belong to.
 */
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;

public record DatapointMapping(
    IEnumerable<IDdsFactColumn> FactColumns,
    IReadOnlyDictionary<string, IDdsContextColumn> ContextColumns,
    IDdsStructure DdsStructure);

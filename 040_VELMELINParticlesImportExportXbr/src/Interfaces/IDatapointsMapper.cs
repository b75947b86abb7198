using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.Interfaces;

/// <summary>
/// Implementations throw when any datapoint cannot be mapped, rather than returning a partial
/// dictionary. Each fact column is used by at most one datapoint.
/// </summary>
public interface IDatapointsMapper
{
    /// <summary>
    /// Maps given json table datapoints to dds fact cells. The given structures must be thematically equivalent, however may have different dates or entities (ex. structure per entity).
    /// A given DDS structure can only help map an equal or lower number of datapoints.
    /// </summary>
    /// <returns>
    /// Returns a dictionary with keys being the json datapoint key and its value a <see cref="DatapointMapping"/>, which is a structure for holding the referenced fact columns, its context columns, and its fact value region.
    /// </returns>
    IReadOnlyDictionary<string, DatapointMapping> Map(TableJson table, IEnumerable<IDdsStructure> ddsStructures);
}

using VELMELIN.DPM.Model.Reporting.Tables;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.TableGroups;

/// <summary>
/// Extracts the root table groups of a module, by module ID.
/// </summary>
public interface IModuleBasedTableGroupExtractor : IParentBasedModelExtractor<int, int, ITableGroup>
{
}

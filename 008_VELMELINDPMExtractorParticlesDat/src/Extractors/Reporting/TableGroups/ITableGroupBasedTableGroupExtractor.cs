using VELMELIN.DPM.Model.Reporting.Tables;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.TableGroups;

/// <summary>
/// Extracts the child table groups of a table group, by parent table group ID.
/// </summary>
public interface ITableGroupBasedTableGroupExtractor : IParentBasedModelExtractor<int, int, ITableGroup>
{
}

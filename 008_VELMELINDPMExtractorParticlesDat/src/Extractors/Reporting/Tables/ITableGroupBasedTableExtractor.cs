using VELMELIN.DPM.Model.Reporting.Tables;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.Tables;

/// <summary>
/// Extracts the tables of a table group, by table group ID.
/// </summary>
public interface ITableGroupBasedTableExtractor : IParentBasedModelExtractor<int, int, ITable>
{
}

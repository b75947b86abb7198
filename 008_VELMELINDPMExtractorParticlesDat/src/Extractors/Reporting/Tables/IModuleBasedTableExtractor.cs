using VELMELIN.DPM.Model.Reporting.Tables;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.Tables;

/// <summary>
/// Extracts the tables placed directly on a module, by module ID.
/// </summary>
public interface IModuleBasedTableExtractor : IParentBasedModelExtractor<int, int, ITable>
{
}

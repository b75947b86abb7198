using VELMELIN.DPM.Model.Reporting.Tables;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.Axes;

/// <summary>
/// Extracts the ordinates of a cell, by cell ID.
/// </summary>
public interface ICellBasedOrdinateExtractor : IParentBasedModelExtractor<int, int, IOrdinate>
{
}

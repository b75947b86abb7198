using VELMELIN.DPM.Model.Reporting.Tables;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.Axes;

/// <summary>
/// Extracts the root ordinates of an axis, by axis ID.
/// </summary>
public interface IAxisBasedOrdinateExtractor : IParentBasedModelExtractor<int, int, IOrdinate>
{
}

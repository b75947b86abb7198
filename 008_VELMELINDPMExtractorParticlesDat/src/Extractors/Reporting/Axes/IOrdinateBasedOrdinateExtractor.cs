using VELMELIN.DPM.Model.Reporting.Tables;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.Axes;

/// <summary>
/// Extracts the child ordinates of an ordinate, by parent ordinate ID.
/// </summary>
public interface IOrdinateBasedOrdinateExtractor : IParentBasedModelExtractor<int, int, IOrdinate>
{
}

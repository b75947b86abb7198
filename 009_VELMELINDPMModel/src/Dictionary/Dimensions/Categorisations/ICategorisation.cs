using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations;

/// <summary>
/// Common contract of explicit, metric, semi-open and typed categorisations.
/// </summary>
public interface ICategorisation : IExternalPropertiesProvider
{
}

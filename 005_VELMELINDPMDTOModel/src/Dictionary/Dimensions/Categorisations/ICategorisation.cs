namespace VELMELIN.DPM.DTO.Model.Dictionary.Dimensions.Categorisations;

/// <summary>
/// Common contract of explicit, metric, semi-open and typed categorisations.
/// </summary>
public interface ICategorisation
{
}

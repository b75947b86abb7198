/*
 * Categorisation by a typed dimension alone, with no fixed member.
 */
namespace VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations;

public interface ITypedCategorisation : ICategorisation
{
	ITypedDimension TypedDimension { get; }
}

/*
 * Categorisation that pins an explicit dimension to a single member.
 */
using VELMELIN.DPM.Model.Dictionary.Domains.Members;

namespace VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations;

public interface IExplicitCategorisation : ICategorisation
{
	IExplicitDimension ExplicitDimension { get; }
	IMember Member { get; }
}

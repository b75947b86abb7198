/*
 * Immutable categorisation fixing an explicit dimension to one member; its text form is
 * "DimensionCode = MemberCode", so both values must be non-null when printed.
 */
using VELMELIN.DPM.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations;

public class ExplicitCategorisation : ExternalPropertiesProvider
	, IExplicitCategorisation
{
	public ExplicitCategorisation(IExplicitDimension dimension, IMember member)
	{
		ExplicitDimension = dimension;
		Member = member;
	}

	public IExplicitDimension ExplicitDimension { get; }

	public IMember Member { get; }

	public override string ToString()
	{
		return $"{ExplicitDimension.Code} = {Member.Code}";
	}
}

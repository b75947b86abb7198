/*
 * Immutable categorisation holding a typed dimension; printing it delegates to that dimension's
 * ToString, so it must be non-null then.
 */
using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations;

public sealed class TypedCategorisation : ExternalPropertiesProvider
	, ITypedCategorisation
{
	public TypedCategorisation(ITypedDimension typedDimension)
	{
		TypedDimension = typedDimension;
	}

	public ITypedDimension TypedDimension { get; }

	public override string ToString()
	{
		return TypedDimension.ToString();
	}
}

using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Dictionary.Domains;

namespace VELMELIN.DPM.Model.Dictionary.Dimensions;

/// <summary>
/// Corresponds to a typed dimension.
/// </summary>
public sealed class TypedDimension(ITypedDomain typedDomain, IConcept<QName> concept)
    : Dimension<ITypedDomain>(typedDomain, concept), ITypedDimension
{
    /// <inheritdoc />
    public new ITypedDomain Domain => base.Domain;
}

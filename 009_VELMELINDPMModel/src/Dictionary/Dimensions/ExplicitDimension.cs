using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Dictionary.Domains;
using VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;

namespace VELMELIN.DPM.Model.Dictionary.Dimensions;

/// <summary>
/// Corresponds to an explicit dimension.
/// </summary>
public sealed class ExplicitDimension(
    IMember defaultMember,
    IEnumerable<IHierarchy> hierarchies,
    IExplicitDomain explicitDomain,
    IConcept<QName> concept) : Dimension<IExplicitDomain>(explicitDomain, concept), IExplicitDimension
{
    /// <inheritdoc />
    public IMember? DefaultMember { get; } = defaultMember;

    /// <inheritdoc />
    public IEnumerable<IHierarchy> Hierarchies { get; } = hierarchies;

    /// <inheritdoc />
    public new IExplicitDomain Domain => base.Domain;
}

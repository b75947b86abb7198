using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;

namespace VELMELIN.DPM.Model.Dictionary.Domains;

/// <summary>
/// Corresponds to an explicit domain.
/// </summary>
public sealed class ExplicitDomain(
    IEnumerable<IHierarchy> hierarchies,
    IEnumerable<IMember> members,
    IMember defaultMember,
    IConcept<QName> concept)
    : GenericExplicitDomain<IMember>(hierarchies, members, defaultMember, concept), IExplicitDomain;

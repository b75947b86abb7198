using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;

namespace VELMELIN.DPM.Model.Dictionary.Domains.Members;

/// <summary>
/// Corresponds to a member.
/// </summary>
public class Member : Concept<QName>, IMember
{
    private Lazy<IDomain> _domain;

    /// <summary>
    /// Initializes a new instance of the <see cref="Member" /> class using the specified parameters.
    /// </summary>
    public Member(IConcept<QName> concept, Func<IDomain> getDomain) : base(concept)
    {
        // The domain is resolved only on first access, so members can be built before their domain
        // exists; the factory runs at most once.
        _domain = new Lazy<IDomain>(getDomain);
    }

    /// <inheritdoc />
    public IDomain Domain => _domain.Value;
}

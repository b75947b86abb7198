using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;

namespace VELMELIN.DPM.Model.Dictionary.Domains;

/// <summary>
/// Base for explicit domain classes.
/// </summary>
public abstract class GenericExplicitDomain<T>(
    IEnumerable<IHierarchy> hierarchies,
    IEnumerable<T> members,
    T? defaultMember,
    IConcept<QName> concept) : Concept<QName>(concept) where T : class, IMember
{
    /// <inheritdoc />
    public IEnumerable<IHierarchy> Hierarchies { get; } = hierarchies;

    /// <inheritdoc />
    public IEnumerable<T> Members { get; } = members;

    /// <inheritdoc />
    public T? DefaultMember { get; } = defaultMember;
}

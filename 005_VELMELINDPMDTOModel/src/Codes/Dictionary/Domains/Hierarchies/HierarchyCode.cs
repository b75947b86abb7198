/*
 * Identifies a hierarchy by its code, owner, the domain holding it and an optional release. The
 * model-based constructor needs the domain passed in alongside the hierarchy and builds the
 * DomainCode from it.
 */
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using System.Text;

namespace VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Hierarchies;

public readonly record struct HierarchyCode(
  string BusinessCode,
  OwnerCode OwnerCode,
  DomainCode DomainCode,
  ReleaseCode? ReleaseCode = null) : IDomainCodeProvider, IOwnerCodeProvider, IReleaseCodeProvider, IDTOCode
{
    /// <summary>
    /// Builds the code of a model hierarchy within the domain that holds it.
    /// </summary>
    public HierarchyCode(VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies.IHierarchy hierarchy, VELMELIN.DPM.Model.Dictionary.Domains.IDomain domain)
        : this(hierarchy.Code, new OwnerCode(hierarchy.Owner), new DomainCode(domain), hierarchy.Release is null ? null : new ReleaseCode(hierarchy.Release))
    {
    }

    /// <summary>
    /// With code H1, owner ABC and no release, the text starts "hierarchy: H1, owner: (ABC),
    /// release: ()", then the domain in brackets.
    /// </summary>
    public override string ToString()
        => $"hierarchy: {BusinessCode}, owner: ({OwnerCode}), release: ({ReleaseCode}), ({DomainCode})";

    /// <summary>
    /// Lists the members in order for record-style printing.
    /// </summary>
    private readonly bool PrintMembers(StringBuilder builder)
    {
        builder.Append("BusinessCode = ");
        builder.Append(BusinessCode);
        builder.Append(", OwnerCode = ");
        builder.Append(OwnerCode.ToString());
        builder.Append(", DomainCode = ");
        builder.Append(DomainCode.ToString());
        builder.Append(", ReleaseCode = ");
        builder.Append(ReleaseCode.ToString());
        return true;
    }
}

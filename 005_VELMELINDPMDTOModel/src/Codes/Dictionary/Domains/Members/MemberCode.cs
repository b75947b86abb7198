/*
 * Identifies a domain member by business code, owner, domain and optional release, taken directly
 * or from a model member, whose QName local name becomes the business code and whose missing
 * release becomes null.
 */
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using System.Text;

namespace VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;

public readonly record struct MemberCode(
  string BusinessCode,
  OwnerCode OwnerCode,
  DomainCode DomainCode,
  ReleaseCode? ReleaseCode = null) : IDomainCodeProvider, IOwnerCodeProvider, IReleaseCodeProvider, IDTOCode
{
    /// <summary>
    /// Builds the code of a model member (or metric): the local name of its QName, its owner, its domain and its release.
    /// </summary>
    public MemberCode(VELMELIN.DPM.Model.Dictionary.Domains.Members.IMember member)
        : this(member.Code.LocalName, new OwnerCode(member.Owner), new DomainCode(member.Domain), member.Release is null ? null : new ReleaseCode(member.Release))
    {
    }

    /// <summary>
    /// With code M1, owner ABC and no release, the text begins "member: M1, owner: (ABC), release:
    /// ()" before the bracketed domain.
    /// </summary>
    public override string ToString()
        => $"member: {BusinessCode}, owner: ({OwnerCode}), release: ({ReleaseCode}), ({DomainCode})";

    /// <summary>
    /// Nested codes are printed through their own ToString.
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

/*
 * Identifies a node of a hierarchy by the local name of its QName, owner, the member it stands
 * for, the hierarchy it sits in and an optional release. Built from the model, it needs the node,
 * its hierarchy and that hierarchy's domain, which is passed on to build the nested HierarchyCode;
 * the node's MemberCode takes its domain from the member itself.
 */
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using System.Text;

namespace VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Hierarchies;

public readonly record struct HierarchyNodeCode(
  string BusinessCode,
  OwnerCode OwnerCode,
  MemberCode MemberCode,
  HierarchyCode HierarchyCode,
  ReleaseCode? ReleaseCode = null) : IHierarchyCodeProvider, IMemberCodeProvider, IOwnerCodeProvider, IReleaseCodeProvider, IDTOCode
{
    /// <summary>
    /// Builds the code of a model hierarchy node: the local name of its member's QName, its member and its hierarchy.
    /// </summary>
    public HierarchyNodeCode(VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies.IHierarchyNode hierarchyNode, VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies.IHierarchy hierarchy, VELMELIN.DPM.Model.Dictionary.Domains.IDomain domain)
        : this(hierarchyNode.Code.LocalName, new OwnerCode(hierarchyNode.Owner), new MemberCode(hierarchyNode.Member), new HierarchyCode(hierarchy, domain), hierarchyNode.Release is null ? null : new ReleaseCode(hierarchyNode.Release))
    {
    }

    /// <summary>
    /// Nests the member and hierarchy texts in brackets, so the output also includes their owners
    /// and domains.
    /// </summary>
    public override string ToString()
        => $"hierarchyNode: {BusinessCode}, owner: ({OwnerCode}), release: ({ReleaseCode}), ({MemberCode}), ({HierarchyCode})";

    /// <summary>
    /// Member order here differs from ToString: the release comes last.
    /// </summary>
    private readonly bool PrintMembers(StringBuilder builder)
    {
        builder.Append("BusinessCode = ");
        builder.Append(BusinessCode);
        builder.Append(", OwnerCode = ");
        builder.Append(OwnerCode.ToString());
        builder.Append(", MemberCode = ");
        builder.Append(MemberCode.ToString());
        builder.Append(", HierarchyCode = ");
        builder.Append(HierarchyCode.ToString());
        builder.Append(", ReleaseCode = ");
        builder.Append(ReleaseCode.ToString());
        return true;
    }
}

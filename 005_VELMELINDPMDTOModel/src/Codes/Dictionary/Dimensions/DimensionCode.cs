/*
 * Identifies a dimension by its business code, owner, domain and optional release, either given
 * directly or read from a model dimension, where a missing release yields a null ReleaseCode.
 * ToString gives a one-line summary that nests the owner, release and domain texts.
 */
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains;
using System.Text;

namespace VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;

public readonly record struct DimensionCode(
  string BusinessCode,
  OwnerCode OwnerCode,
  DomainCode DomainCode,
  ReleaseCode? ReleaseCode = null) : IDomainCodeProvider, IOwnerCodeProvider, IReleaseCodeProvider, IDTOCode
{
    /// <summary>
    /// Builds the code of a model dimension: the local name of its QName, its owner, its domain and its release.
    /// </summary>
    public DimensionCode(VELMELIN.DPM.Model.Dictionary.Dimensions.IDimension dimension)
        : this(dimension.Code.LocalName, new OwnerCode(dimension.Owner), new DomainCode(dimension.Domain), dimension.Release is null ? null : new ReleaseCode(dimension.Release))
    {
    }

    /// <summary>
    /// A null release prints as empty brackets, so code D1 owned by ABC with no release begins
    /// "dimension: D1, owner: (ABC), release: ()".
    /// </summary>
    public override string ToString()
        => $"dimension: {BusinessCode}, owner: ({OwnerCode}), release: ({ReleaseCode}), ({DomainCode})";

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

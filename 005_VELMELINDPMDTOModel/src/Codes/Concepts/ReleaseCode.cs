/*
 * Pairs a release's business code with its OwnerCode, taken from a model release or given
 * directly, so that each release code carries its owner.
 */
using VELMELIN.DPM.Model.Concepts;
using System.Text;

namespace VELMELIN.DPM.DTO.Model.Codes.Concepts;

public readonly record struct ReleaseCode
  : IDTOCode
  , IOwnerCodeProvider
{
    public ReleaseCode(IRelease release) : this(release.Code, new OwnerCode(release.Owner)) { }

    public ReleaseCode(string businessCode, OwnerCode ownerCode)
    {
        // Stored as given; unlike OwnerCode, a null code is not turned into an empty string.
        this.BusinessCode = businessCode;
        this.OwnerCode = ownerCode;
    }

    public OwnerCode OwnerCode { get; }

    public string BusinessCode { get; }

    public override string ToString() => $"{BusinessCode}, owner: ({this.OwnerCode})";

    private readonly bool PrintMembers(StringBuilder builder)
    {
        builder.Append("OwnerCode = ");
        builder.Append(this.OwnerCode.ToString());
        builder.Append(", BusinessCode = ");
        builder.Append(BusinessCode);
        return true;
    }
}

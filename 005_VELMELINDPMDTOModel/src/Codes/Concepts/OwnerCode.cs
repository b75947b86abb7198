/*
 * Wraps an owner's business code as a value, built from a model owner's code prefix or from a
 * string, and returns itself as its own owner code.
 */
using VELMELIN.DPM.Model.Concepts;
using System.Text;

namespace VELMELIN.DPM.DTO.Model.Codes.Concepts;

public readonly record struct OwnerCode
  : IDTOCode
  , IOwnerCodeProvider
{
    public OwnerCode(IOwner owner) : this(owner.Code.Prefix) { }

    public OwnerCode(string businessCode)
    {
        // A null input is stored as an empty string.
        this.BusinessCode = string.IsNullOrEmpty(businessCode)
                            ? string.Empty
                            : businessCode;
    }

    public string BusinessCode { get; }

    OwnerCode IOwnerCodeProvider.OwnerCode => this;

    public override string ToString() => BusinessCode;

    private readonly bool PrintMembers(StringBuilder builder)
    {
        builder.Append("BusinessCode = ");
        builder.Append(this.BusinessCode);
        return true;
    }
}

/*
 * Identifies a domain by business code, owner, owning model and optional release, and exposes the
 * model code through IModelCodeProvider.
 */
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Models;
using System.Text;

namespace VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains;

public readonly record struct DomainCode(
  string BusinessCode,
  OwnerCode OwnerCode,
  ModelCode ModelCode,
  ReleaseCode? ReleaseCode = null)
  : IModelCodeProvider
{
    /// <summary>
    /// Feeds the record's built-in ToString, which wraps this list in braces after the type name; a
    /// null release prints as empty text.
    /// </summary>
    private readonly bool PrintMembers(StringBuilder builder)
    {
        builder.Append("BusinessCode = ");
        builder.Append(BusinessCode);
        builder.Append(", OwnerCode = ");
        builder.Append(OwnerCode.ToString());
        builder.Append(", ModelCode = ");
        builder.Append(this.ModelCode.ToString());
        builder.Append(", ReleaseCode = ");
        builder.Append(ReleaseCode.ToString());
        return true;
    }
}

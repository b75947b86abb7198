/*
 * Identifies a taxonomy by business code, owner and optional release.
 */
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace VELMELIN.DPM.DTO.Model.Codes.Dictionary.Models;

public readonly record struct TaxonomyCode(string BusinessCode, OwnerCode OwnerCode, ReleaseCode? ReleaseCode = null)
{
    /// <summary>
    /// Hidden from debugger variable views, as are the other two fields.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly string BusinessCode = BusinessCode ?? throw new ArgumentNullException(nameof(BusinessCode));

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly OwnerCode OwnerCode = OwnerCode;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly ReleaseCode? ReleaseCode = ReleaseCode;

    /// <summary>
    /// Prints the three fields for the record's built-in ToString.
    /// </summary>
    private readonly bool PrintMembers(StringBuilder builder)
    {
        builder.Append("BusinessCode = ");
        builder.Append(BusinessCode.ToString());
        builder.Append(", OwnerCode = ");
        builder.Append(OwnerCode.ToString());
        builder.Append(", ReleaseCode = ");
        builder.Append(ReleaseCode.ToString());
        return true;
    }
}

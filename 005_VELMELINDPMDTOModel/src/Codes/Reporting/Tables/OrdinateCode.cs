/*
 * Identifies a table ordinate by value through its business code, the code of the axis it sits on,
 * its owner and an optional release. The model-based constructor derives the business code from
 * the ordinate's cell code, taking the slot that matches the axis orientation. It builds the axis
 * code from the axis together with its table, taxonomy and framework. Every constructor funnels
 * into the four-argument one, which stores the parts as given. Equality and hashing take in all
 * four fields, so the same ordinate code on another axis is a different key.
 */
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Enums;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;

public struct OrdinateCode : IEquatable<OrdinateCode>, IAxisCodeProvider, IOwnerCodeProvider, IReleaseCodeProvider, IDTOCode
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string businessCode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly AxisCode axisCode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly OwnerCode ownerCode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ReleaseCode? releaseCode;

	/// <summary>
	/// The business code is the ordinate's code in the slot of its axis orientation.
	/// </summary>
	public OrdinateCode(VELMELIN.DPM.Model.Reporting.Tables.IOrdinate ordinate, VELMELIN.DPM.Model.Reporting.Tables.IAxis axis, VELMELIN.DPM.Model.Reporting.Tables.ITable table, VELMELIN.DPM.Model.Reporting.ITaxonomy taxonomy, VELMELIN.DPM.Model.Reporting.IFramework framework)
		: this(OrdinateStringCode(ordinate.Code, axis.Orientation), new AxisCode(axis, table, taxonomy, framework), new OwnerCode(ordinate.Owner), ordinate.Release is null ? null : new ReleaseCode(ordinate.Release))
	{
	}

	/// <summary>
	/// Leaves the release null; the business code is stored without a check, null included.
	/// </summary>
	public OrdinateCode(string businessCode, AxisCode axisCode, OwnerCode ownerCode)
		: this(businessCode, axisCode, ownerCode, null)
	{
	}

	public OrdinateCode(string businessCode, AxisCode axisCode, OwnerCode ownerCode, ReleaseCode? releaseCode)
	{
		this.businessCode = businessCode;
		this.axisCode = axisCode;
		this.ownerCode = ownerCode;
		this.releaseCode = releaseCode;
	}

	public readonly string BusinessCode => businessCode;

	public readonly AxisCode AxisCode => axisCode;

	public readonly OwnerCode OwnerCode => ownerCode;

	public readonly ReleaseCode? ReleaseCode => releaseCode;

	public override string ToString()
	{
		ReleaseCode? releaseCode = ReleaseCode;
		// The axis code is appended last in its own parentheses, after a release slot that stays
		// empty when there is no release.
		return $"ordinate: {BusinessCode}, owner: ({OwnerCode}), release: ({((releaseCode.HasValue) ? releaseCode.GetValueOrDefault().ToString() : null) ?? string.Empty}), ({AxisCode})";
	}

	/// <summary>
	/// Maps the orientation to the matching list of the cell code and takes its first entry, e.g. a
	/// Row axis whose row codes are 010 and 020 yields 010.
	/// </summary>
	private static string OrdinateStringCode(CellCode cellCode, Orientation axisOrientation)
	{
		switch (axisOrientation)
		{
			case Orientation.Column:
				// First throws InvalidOperationException if the chosen list is empty, so the
				// ordinate's cell code must carry a code for its own orientation.
				return cellCode.ColumnCodes.First();
			case Orientation.Row:
				return cellCode.RowCodes.First();
			case Orientation.Sheet:
				return cellCode.SheetCodes.First();
			default:
				// Any orientation other than column, row or sheet fails here instead of yielding a
				// code.
				throw new ArgumentOutOfRangeException("axisOrientation");
		}
	}

	private readonly bool PrintMembers(StringBuilder builder)
	{
		builder.Append("BusinessCode = ");
		builder.Append(BusinessCode);
		builder.Append(", AxisCode = ");
		builder.Append(AxisCode.ToString());
		builder.Append(", OwnerCode = ");
		builder.Append(OwnerCode.ToString());
		builder.Append(", ReleaseCode = ");
		builder.Append(ReleaseCode.ToString());
		return true;
	}

	public static bool operator !=(OrdinateCode left, OrdinateCode right)
	{
		return !(left == right);
	}

	public static bool operator ==(OrdinateCode left, OrdinateCode right)
	{
		return left.Equals(right);
	}

	public override readonly int GetHashCode()
	{
		return ((EqualityComparer<string>.Default.GetHashCode(BusinessCode) * -1521134295 + EqualityComparer<AxisCode>.Default.GetHashCode(AxisCode)) * -1521134295 + EqualityComparer<OwnerCode>.Default.GetHashCode(OwnerCode)) * -1521134295 + EqualityComparer<ReleaseCode?>.Default.GetHashCode(ReleaseCode);
	}

	public override readonly bool Equals(object? obj)
	{
		return obj is OrdinateCode && Equals((OrdinateCode)obj);
	}

	public readonly bool Equals(OrdinateCode other)
	{
		// Compares in field order and stops at the first mismatch; the string comparison is
		// ordinal and case-sensitive.
		return EqualityComparer<string>.Default.Equals(businessCode, other.businessCode) && EqualityComparer<AxisCode>.Default.Equals(axisCode, other.axisCode) && EqualityComparer<OwnerCode>.Default.Equals(ownerCode, other.ownerCode) && EqualityComparer<ReleaseCode?>.Default.Equals(releaseCode, other.releaseCode);
	}
}

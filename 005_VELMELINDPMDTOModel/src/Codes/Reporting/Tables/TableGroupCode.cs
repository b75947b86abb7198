/*
 * Identifies a group of tables by value through its business code, the code of the taxonomy it
 * belongs to, an owner and an optional release. It has the same shape as a table code: the
 * model-based constructor reads the code, owner and release from the group and builds the taxonomy
 * code from the taxonomy and framework. Both routes end in the four-argument constructor, which
 * stores every part unchanged. Equality and hashing span all four fields, so a group keeps its
 * identity only within one taxonomy, owner and release.
 */
using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;

public struct TableGroupCode : IEquatable<TableGroupCode>, ITaxonomyCodeProvider, IOwnerCodeProvider, IReleaseCodeProvider, IDTOCode
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string businessCode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly TaxonomyCode taxonomyCode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly OwnerCode ownerCode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ReleaseCode? releaseCode;

	/// <summary>
	/// A group with no release maps to a null release code.
	/// </summary>
	public TableGroupCode(VELMELIN.DPM.Model.Reporting.Tables.ITableGroup tableGroup, VELMELIN.DPM.Model.Reporting.ITaxonomy taxonomy, VELMELIN.DPM.Model.Reporting.IFramework framework)
		: this(tableGroup.Code, new TaxonomyCode(taxonomy, framework), new OwnerCode(tableGroup.Owner), tableGroup.Release is null ? null : new ReleaseCode(tableGroup.Release))
	{
	}

	/// <summary>
	/// Leaves the release null; null and empty business codes are kept as passed and compare
	/// unequal.
	/// </summary>
	public TableGroupCode(string businessCode, TaxonomyCode taxonomyCode, OwnerCode ownerCode)
		: this(businessCode, taxonomyCode, ownerCode, null)
	{
	}

	public TableGroupCode(string businessCode, TaxonomyCode taxonomyCode, OwnerCode ownerCode, ReleaseCode? releaseCode)
	{
		this.businessCode = businessCode;
		this.taxonomyCode = taxonomyCode;
		this.ownerCode = ownerCode;
		this.releaseCode = releaseCode;
	}

	public readonly string BusinessCode => businessCode;

	public readonly TaxonomyCode TaxonomyCode => taxonomyCode;

	public readonly OwnerCode OwnerCode => ownerCode;

	public readonly ReleaseCode? ReleaseCode => releaseCode;

	public override string ToString()
	{
		ReleaseCode? releaseCode = ReleaseCode;
		// With no release, the release slot prints as empty parentheses, followed by the taxonomy
		// code.
		return $"tableGroup: {BusinessCode}, owner: ({OwnerCode}), release: ({((releaseCode.HasValue) ? releaseCode.GetValueOrDefault().ToString() : null) ?? string.Empty}), ({TaxonomyCode})";
	}

	private readonly bool PrintMembers(StringBuilder builder)
	{
		builder.Append("BusinessCode = ");
		builder.Append(BusinessCode);
		builder.Append(", TaxonomyCode = ");
		builder.Append(TaxonomyCode.ToString());
		builder.Append(", OwnerCode = ");
		builder.Append(OwnerCode.ToString());
		builder.Append(", ReleaseCode = ");
		// Appends an empty string when no release is set, since Nullable ToString yields empty for
		// a missing value.
		builder.Append(ReleaseCode.ToString());
		return true;
	}

	public static bool operator !=(TableGroupCode left, TableGroupCode right)
	{
		return !(left == right);
	}

	public static bool operator ==(TableGroupCode left, TableGroupCode right)
	{
		return left.Equals(right);
	}

	public override readonly int GetHashCode()
	{
		return ((EqualityComparer<string>.Default.GetHashCode(BusinessCode) * -1521134295 + EqualityComparer<TaxonomyCode>.Default.GetHashCode(TaxonomyCode)) * -1521134295 + EqualityComparer<OwnerCode>.Default.GetHashCode(OwnerCode)) * -1521134295 + EqualityComparer<ReleaseCode?>.Default.GetHashCode(ReleaseCode);
	}

	public override readonly bool Equals(object? obj)
	{
		return obj is TableGroupCode && Equals((TableGroupCode)obj);
	}

	public readonly bool Equals(TableGroupCode other)
	{
		// Short-circuits from the business code through the taxonomy and owner to the release; two
		// null releases count as equal.
		return EqualityComparer<string>.Default.Equals(businessCode, other.businessCode) && EqualityComparer<TaxonomyCode>.Default.Equals(taxonomyCode, other.taxonomyCode) && EqualityComparer<OwnerCode>.Default.Equals(ownerCode, other.ownerCode) && EqualityComparer<ReleaseCode?>.Default.Equals(releaseCode, other.releaseCode);
	}
}

/*
 * Identifies a reporting table by value through its business code, the code of the taxonomy it
 * belongs to, an owner and an optional release. The model-based constructor takes the code, owner
 * and release from the table and builds the taxonomy code from the taxonomy and framework. It then
 * hands everything to the four-argument constructor. A TableCellCode embeds a TableCode, so this
 * equality feeds into that one: two tables with the same code under different taxonomies stay
 * distinct.
 */
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;

public struct TableCode : IEquatable<TableCode>, ITaxonomyCodeProvider, IOwnerCodeProvider, IReleaseCodeProvider, IDTOCode
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string businessCode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly OwnerCode ownerCode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly TaxonomyCode taxonomyCode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ReleaseCode? releaseCode;

	/// <summary>
	/// A table without a release gets a null release code rather than a code built from null.
	/// </summary>
	public TableCode(VELMELIN.DPM.Model.Reporting.Tables.ITable table, VELMELIN.DPM.Model.Reporting.ITaxonomy taxonomy, VELMELIN.DPM.Model.Reporting.IFramework framework)
		: this(table.Code, new TaxonomyCode(taxonomy, framework), new OwnerCode(table.Owner), table.Release is null ? null : new ReleaseCode(table.Release))
	{
	}

	public TableCode(string businessCode, TaxonomyCode taxonomyCode, OwnerCode ownerCode)
		: this(businessCode, taxonomyCode, ownerCode, null)
	{
	}

	public TableCode(string businessCode, TaxonomyCode taxonomyCode, OwnerCode ownerCode, ReleaseCode? releaseCode)
	{
		// Stores the business code as given, with no null-to-empty step.
		this.businessCode = businessCode;
		this.ownerCode = ownerCode;
		this.taxonomyCode = taxonomyCode;
		this.releaseCode = releaseCode;
	}

	public readonly string BusinessCode => businessCode;

	public readonly OwnerCode OwnerCode => ownerCode;

	public readonly TaxonomyCode TaxonomyCode => taxonomyCode;

	public readonly ReleaseCode? ReleaseCode => releaseCode;

	public override string ToString()
	{
		ReleaseCode? releaseCode = ReleaseCode;
		// The taxonomy code is appended last, so a change to its ToString shows up in every
		// table's text.
		return $"table: {BusinessCode}, owner: ({OwnerCode}), release: ({((releaseCode.HasValue) ? releaseCode.GetValueOrDefault().ToString() : null) ?? string.Empty}), ({TaxonomyCode})";
	}

	private readonly bool PrintMembers(StringBuilder builder)
	{
		builder.Append("BusinessCode = ");
		builder.Append(BusinessCode);
		builder.Append(", OwnerCode = ");
		builder.Append(OwnerCode.ToString());
		builder.Append(", TaxonomyCode = ");
		builder.Append(TaxonomyCode.ToString());
		builder.Append(", ReleaseCode = ");
		builder.Append(ReleaseCode.ToString());
		return true;
	}

	public static bool operator !=(TableCode left, TableCode right)
	{
		return !(left == right);
	}

	public static bool operator ==(TableCode left, TableCode right)
	{
		return left.Equals(right);
	}

	public override readonly int GetHashCode()
	{
		// Combines the field hashes in the same order that Equals checks them; a field added to
		// one must be added to the other.
		return ((EqualityComparer<string>.Default.GetHashCode(BusinessCode) * -1521134295 + EqualityComparer<OwnerCode>.Default.GetHashCode(OwnerCode)) * -1521134295 + EqualityComparer<TaxonomyCode>.Default.GetHashCode(TaxonomyCode)) * -1521134295 + EqualityComparer<ReleaseCode?>.Default.GetHashCode(ReleaseCode);
	}

	public override readonly bool Equals(object? obj)
	{
		return obj is TableCode && Equals((TableCode)obj);
	}

	public readonly bool Equals(TableCode other)
	{
		// Stops at the first unequal field; strings compare ordinally.
		return EqualityComparer<string>.Default.Equals(businessCode, other.businessCode) && EqualityComparer<OwnerCode>.Default.Equals(ownerCode, other.ownerCode) && EqualityComparer<TaxonomyCode>.Default.Equals(taxonomyCode, other.taxonomyCode) && EqualityComparer<ReleaseCode?>.Default.Equals(releaseCode, other.releaseCode);
	}
}

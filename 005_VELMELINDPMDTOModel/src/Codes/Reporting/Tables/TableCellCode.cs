/*
 * Identifies a cell of a table by value through its cell code, the code of its table, an owner and
 * an optional release. When built from the model, the owner and release come from the table rather
 * than the cell. The table code is derived from the table, taxonomy and framework. The business
 * code is not stored but rendered on demand from the cell code. Equality and hashing use the cell
 * code, table code, owner and release, and not the rendered business code.
 */
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.Model.Codes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;

public struct TableCellCode : IEquatable<TableCellCode>, ITableCodeProvider, IOwnerCodeProvider, IReleaseCodeProvider, IDTOCode
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly CellCode code;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly TableCode tableCode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly OwnerCode ownerCode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ReleaseCode? releaseCode;

	/// <summary>
	/// A cell is no concept of its own, so the owner and release are the table's.
	/// </summary>
	public TableCellCode(VELMELIN.DPM.Model.Reporting.Tables.ICell cell, VELMELIN.DPM.Model.Reporting.Tables.ITable table, VELMELIN.DPM.Model.Reporting.ITaxonomy taxonomy, VELMELIN.DPM.Model.Reporting.IFramework framework)
		: this(cell.Code, new TableCode(table, taxonomy, framework), new OwnerCode(table.Owner), table.Release is null ? null : new ReleaseCode(table.Release))
	{
	}

	/// <summary>
	/// Leaves the release null, so this code matches only codes that also lack a release.
	/// </summary>
	public TableCellCode(CellCode code, TableCode tableCode, OwnerCode ownerCode)
		: this(code, tableCode, ownerCode, null)
	{
	}

	public TableCellCode(CellCode code, TableCode tableCode, OwnerCode ownerCode, ReleaseCode? releaseCode)
	{
		this.code = code;
		this.tableCode = tableCode;
		this.ownerCode = ownerCode;
		this.releaseCode = releaseCode;
	}

	public readonly CellCode Code => code;

	public readonly TableCode TableCode => tableCode;

	public readonly OwnerCode OwnerCode => ownerCode;

	/// <summary>
	/// Computed on each read from the cell code's ToString, so it always follows Code and needs no
	/// field of its own.
	/// </summary>
	public string BusinessCode => Code.ToString();

	public readonly ReleaseCode? ReleaseCode => releaseCode;

	public override string ToString()
	{
		ReleaseCode? releaseCode = ReleaseCode;
		// Prints the cell code itself, then the owner, the release (empty when absent) and the
		// table code in parentheses.
		return $"tableCell: {Code}, owner: ({OwnerCode}), release: ({((releaseCode.HasValue) ? releaseCode.GetValueOrDefault().ToString() : null) ?? string.Empty}), ({TableCode})";
	}

	private bool PrintMembers(StringBuilder builder)
	{
		builder.Append("Code = ");
		builder.Append(Code.ToString());
		builder.Append(", TableCode = ");
		builder.Append(TableCode.ToString());
		builder.Append(", OwnerCode = ");
		builder.Append(OwnerCode.ToString());
		builder.Append(", BusinessCode = ");
		builder.Append(BusinessCode);
		builder.Append(", ReleaseCode = ");
		builder.Append(ReleaseCode.ToString());
		// Nullable ToString gives an empty string when no release is set.
		return true;
	}

	public static bool operator !=(TableCellCode left, TableCellCode right)
	{
		return !(left == right);
	}

	public static bool operator ==(TableCellCode left, TableCellCode right)
	{
		return left.Equals(right);
	}

	public override readonly int GetHashCode()
	{
		// Built from the same four values that Equals compares, which keeps equal codes on equal
		// hashes.
		return ((EqualityComparer<CellCode>.Default.GetHashCode(Code) * -1521134295 + EqualityComparer<TableCode>.Default.GetHashCode(TableCode)) * -1521134295 + EqualityComparer<OwnerCode>.Default.GetHashCode(OwnerCode)) * -1521134295 + EqualityComparer<ReleaseCode?>.Default.GetHashCode(ReleaseCode);
	}

	public override readonly bool Equals(object? obj)
	{
		return obj is TableCellCode && Equals((TableCellCode)obj);
	}

	public readonly bool Equals(TableCellCode other)
	{
		return EqualityComparer<CellCode>.Default.Equals(Code, other.Code) && EqualityComparer<TableCode>.Default.Equals(TableCode, other.TableCode) && EqualityComparer<OwnerCode>.Default.Equals(OwnerCode, other.OwnerCode) && EqualityComparer<ReleaseCode?>.Default.Equals(ReleaseCode, other.ReleaseCode);
	}
}

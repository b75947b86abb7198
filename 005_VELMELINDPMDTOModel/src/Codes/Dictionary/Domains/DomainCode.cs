/*
 * Identifies a dictionary domain by value through a business code, an owner code and an optional
 * release code, all fixed at construction. Instances are built either from a model domain or from
 * the parts directly. Both routes end in the three-argument constructor, which is where the
 * business code is normalized. Equality and hashing cover all three fields, so two codes with the
 * same name but a different owner or release are distinct keys.
 */
using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains;

public struct DomainCode : IEquatable<DomainCode>, IOwnerCodeProvider, IReleaseCodeProvider, IDTOCode
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string businessCode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly OwnerCode ownerCode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ReleaseCode? releaseCode;

	/// <summary>
	/// Builds the code of a model domain: the local name of its QName, its owner and its release.
	/// </summary>
	public DomainCode(VELMELIN.DPM.Model.Dictionary.Domains.IDomain domain)
		: this(domain.Code.LocalName, new OwnerCode(domain.Owner), domain.Release is null ? null : new ReleaseCode(domain.Release))
	{
	}

	/// <summary>
	/// Leaves the release null, so this code equals only codes that also have no release.
	/// </summary>
	public DomainCode(string businessCode, OwnerCode ownerCode)
		: this(businessCode, ownerCode, (ReleaseCode?)null)
	{
	}

	public DomainCode(string businessCode, OwnerCode ownerCode, ReleaseCode? releaseCode)
	{
		// A null business code is stored as empty, so null and "" give equal codes;
		// default(DomainCode) skips this constructor and still holds null.
		this.businessCode = ((!string.IsNullOrEmpty(businessCode)) ? businessCode : string.Empty);
		this.ownerCode = ownerCode;
		this.releaseCode = releaseCode;
	}

	public readonly string BusinessCode => businessCode;

	public readonly OwnerCode OwnerCode => ownerCode;

	public readonly ReleaseCode? ReleaseCode => releaseCode;

	public override string ToString()
	{
		ReleaseCode? releaseCode = ReleaseCode;
		// With no release the parentheses stay empty, so the text ends in "release: ()".
		return $"domain: {BusinessCode}, owner: ({OwnerCode}), release: ({((releaseCode.HasValue) ? releaseCode.GetValueOrDefault().ToString() : null) ?? string.Empty})";
	}

	private readonly bool PrintMembers(StringBuilder builder)
	{
		builder.Append("BusinessCode = ");
		builder.Append(BusinessCode);
		builder.Append(", OwnerCode = ");
		builder.Append(OwnerCode.ToString());
		builder.Append(", ReleaseCode = ");
		builder.Append(ReleaseCode.ToString());
		return true;
	}

	public static bool operator !=(DomainCode left, DomainCode right)
	{
		return !(left == right);
	}

	public static bool operator ==(DomainCode left, DomainCode right)
	{
		return left.Equals(right);
	}

	public override readonly int GetHashCode()
	{
		// Hashes the same three fields that Equals compares, in the same order, so equal codes
		// always hash alike.
		return (EqualityComparer<string>.Default.GetHashCode(BusinessCode) * -1521134295 + EqualityComparer<OwnerCode>.Default.GetHashCode(OwnerCode)) * -1521134295 + EqualityComparer<ReleaseCode?>.Default.GetHashCode(ReleaseCode);
	}

	public override readonly bool Equals(object? obj)
	{
		return obj is DomainCode && Equals((DomainCode)obj);
	}

	public readonly bool Equals(DomainCode other)
	{
		return EqualityComparer<string>.Default.Equals(businessCode, other.businessCode) && EqualityComparer<OwnerCode>.Default.Equals(ownerCode, other.ownerCode) && EqualityComparer<ReleaseCode?>.Default.Equals(releaseCode, other.releaseCode);
	}
}

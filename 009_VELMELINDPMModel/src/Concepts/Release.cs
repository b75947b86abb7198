/*
 * Immutable release pairing a code with its owner; printing a release gives just its code.
 */
using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Model.Concepts;

public sealed class Release : ExternalPropertiesProvider
	, IRelease
{
	public Release(string code, IOwner owner)
	{
		Code = code;
		Owner = owner;
	}

	public string Code { get; }

	public IOwner Owner { get; }

	public override string ToString()
	{
		return Code;
	}
}

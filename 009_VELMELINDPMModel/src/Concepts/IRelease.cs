/*
 * Release code paired with the owner that issued it.
 */
using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Model.Concepts;

public interface IRelease : IExternalPropertiesProvider
{
	string Code { get; }
	IOwner Owner { get; }
}

/*
 * Organisation that owns items or releases, identified by a QName code and possibly placed under
 * several parent owners.
 */
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Model.Concepts;

public interface IOwner : ICodeProvider<QName>
	, IExternalPropertiesProvider
{
	string Copyright { get; }
	string Location { get; }
	string Name { get; }
	IEnumerable<IOwner> Parents { get; }
}

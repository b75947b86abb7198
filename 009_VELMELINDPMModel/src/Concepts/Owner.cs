using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Model.Concepts;

public sealed class Owner : ExternalPropertiesProvider
	, IOwner
{
	public Owner(string name, string location, string copyright, IEnumerable<IOwner> parents, QName code)
	{
		Name = name;
		Location = location;
		Copyright = copyright;
		// The parents sequence is stored as passed, not copied, so a lazy query is re-run on each
		// read.
		Parents = parents;
		Code = code;
	}

	public string Name { get; }

	public string Location { get; }

	public string Copyright { get; }

	public IEnumerable<IOwner> Parents { get; }

	public QName Code { get; }

	public override string ToString()
	{
		return Code.ToString();
	}
}

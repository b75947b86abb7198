using System.Collections.Generic;

namespace VELMELIN.RTK.ViewStructure
{
	/// <summary>
	/// Closed header whose value is one member picked from a fixed list.
	/// </summary>
	public interface IEnumerationClosedHeaderElement : IClosedHeaderElement
	{
		/// <summary>
		/// Gets collection of child members.
		/// </summary>
		IReadOnlyCollection<IMemberElement> Members { get; }
		
		/// <summary>
		/// Gets or sets selected member from <see cref="Members"/>.
		/// </summary>
		IMemberElement SelectedMember { get; set; }
	}
}

using System.Collections.Generic;

namespace VELMELIN.RTK.ViewStructure
{
	/// <summary>
	/// Header whose values are chosen from a member list that can grow.
	/// </summary>
	public interface ISemiOpenHeaderElement : IHeaderElement, IRemovableElement, IPK_IDProvider
	{
		IMemberElement SelectedMember { get; set; }
		
		/// <summary>
		/// Get collection of open elements. This is defined by the dimension and domain defined
		/// by the VELMELIN. Elements can be added to this element.
		/// </summary>
		IReadOnlyCollection<IMemberElement> Members { get; }

		/// <summary>
		/// Returns a separate element of the same kind, so another entry can be added beside this
		/// one.
		/// </summary>
		ISemiOpenHeaderElement Copy();
	}
}

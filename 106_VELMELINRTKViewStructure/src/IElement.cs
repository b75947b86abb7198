using System.Collections.Generic;

namespace VELMELIN.RTK.ViewStructure
{
	/// <summary>
	/// This is meta definition of a view element. View element can be header element (axis, columns, rows)
	/// as well as one cell in the table. Each element has either it database ID or reference to its
	/// parent (element which is on higher position).
	/// </summary>
	public interface IElement : ILabelPresentationProvider
	{
		/// <summary>
		/// Database ID of the element.
		/// </summary>
		int DatabaseID { get; }

		/// <summary>
		/// Label of element's member from VELMELIN.
		/// </summary>
		IReadOnlyDictionary<string, string> Label { get; }

		/// <summary>
		/// Description of element's member from VELMELIN.
		/// </summary>
		IReadOnlyDictionary<string, string> Description { get; }

		/// <summary>
		/// Element has either database ID or information about its parent - reference to
		/// parent object. Parent object stands for element closer to the root object.
		/// </summary>
		IElement Parent { get; }
	}
}

using VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTK.ViewStructure
{
	/// <summary>
	/// This is meta definition of a information about one header element. Column,
	/// row, or sheet. Every header has single axis - this axis is same for all of 
	/// these elements. Navigation from each element is possible in two possibile ways:
	/// - using first and last element we can get all axis elements 
	/// (row, rows, sheet, sheets)
	/// - from each element we can navigate in both ways (from closer to root element,
	/// and from closer to leaf element)
	/// </summary>
	public interface IHeaderElement : IElement
	{
		/// <summary>
		/// Get value indicating whether header element has to be included in final address (or not).
		/// </summary>
		bool IncludeInAddress { get; }

		/// <summary>
		/// Get the data type of the header element's fact. Data type defines which value can be added
		/// to that element. Is all children elements are undefined (no data type) that this element 
		/// cannot be populated with value (can be used only to switch between two views).
		/// System data type can be used. This type means that user can enter whatever he wants - it is
		/// up to the user to insert appropriate data compatible with the VELMELIN.
		/// </summary>
		DataType? FactDataType { get; }

		/// <summary>
		/// Get the fact data type inherited by the header element.
		/// </summary>
		DataType? InheritedFactDataType { get; }

		/// <summary>
		/// Get the first child element in the chain of the axis.
		/// </summary>
		IAddress Children { get; }

		/// <summary>
		/// Axis orientation code specified in the VELMELIN.
		/// </summary>
		string Code { get; }

		/// <summary>
		/// Axis orientation code.
		/// </summary>
		HeaderOrientation Orientation { get; }
	}
}

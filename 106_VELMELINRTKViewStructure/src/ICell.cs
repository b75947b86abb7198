using VELMELIN.RTK.Utilities.Enums;


namespace VELMELIN.RTK.ViewStructure
{
	/// <summary>
	/// A single table cell, with both its model address and its sheet address, so the two
	/// coordinate systems can differ for the same cell.
	/// </summary>
	public interface ICell : IPK_IDProvider
	{
		/// <summary>
		/// Gets the reference to model address of the cell.
		/// </summary>
		IAddress address { get; }

		/// <summary>
		/// Gets the reference to crt address of the cell
		/// </summary>
		IAddress SheetAddress { get; }
		
		/// <summary>
		/// Gets value indicating whether cell has to be shaded.
		/// </summary>
		bool isShaded { get; }
		
		/// <summary>
		/// Gets or sets the value of the cell.
		/// </summary>
		object value { get; set; }
		
		/// <summary>
		/// Gets the data type of the value of the cell.
		/// </summary>
		DataType dataType { get; }
	}
}

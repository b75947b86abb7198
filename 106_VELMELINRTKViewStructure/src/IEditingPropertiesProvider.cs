namespace VELMELIN.RTK.ViewStructure
{
	/// <summary>
	/// Represents interface which provide additional properties
	/// related to editing of data in cell.
	/// </summary>
	public interface IEditingPropertiesProvider
	{
		/// <summary>
		/// Indicates whether the value in the cell is currently edited (e.g. in the editable textbox).
		/// </summary>
		bool InEdit { get; set; }

		/// <summary>
		/// Indicates whether we have an error in the value.
		/// </summary>
		bool ValueIncorrect { get; set; }
	}
}

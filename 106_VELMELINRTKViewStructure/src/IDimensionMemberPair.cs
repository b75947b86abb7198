namespace VELMELIN.RTK.ViewStructure
{
	/// <summary>
	/// Represents the categorisation of an element. It consists of
	/// dimension and its member which categorises the element.
	/// Example: PeriodDimension=2015 or ColorDimension=Green.
	/// </summary>
	public interface IDimensionMemberPair : IClosedHeaderElementCategorisation
	{
		/// <summary>
		/// Returns database ID of categorisation's dimension
		/// </summary>
		int DimensionID { get; }

		/// <summary>
		/// Returns owner of categorisation's dimension
		/// </summary>
		string DimensionOwner { get; }

		/// <summary>
		/// Returns code of categorisation's dimension
		/// </summary>
		string DimensionCode { get; }

		/// <summary>
		/// Returns database ID of categorisation's domain
		/// </summary>
		int DomainID { get; }

		/// <summary>
		/// Returns owner of categorisation's domain
		/// </summary>
		string DomainOwner { get; }

		/// <summary>
		/// Returns code of categorisation's domain
		/// </summary>
		string DomainCode { get; }
	}
}

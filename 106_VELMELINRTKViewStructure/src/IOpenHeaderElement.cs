using VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTK.ViewStructure
{
	/// <summary>
	/// Header element whose value is entered freely within one dimension and domain, and which can
	/// be marked for removal.
	/// </summary>
	public interface IOpenHeaderElement : IHeaderElement, IRemovableElement, IPK_IDProvider
	{
		/// <summary>
		/// Get the value of the element.
		/// </summary>
		object Value { get; set; }

		/// <summary>
		/// Get the owner of the element in the VELMELIN.
		/// </summary>
		string DimensionOwner { get; }

		/// <summary>
		/// Get the code of the element in the VELMELIN.
		/// </summary>
		string DimensionCode { get; }

		/// <summary>
		/// Get the database id of the element.
		/// </summary>
		int DimensionID { get; }

		/// <summary>
		/// Get the owner of the element's domain in the VELMELIN.
		/// </summary>
		string DomainOwner { get; }

		/// <summary>
		/// Get the code of the element's domain in the VELMELIN.
		/// </summary>
		string DomainCode { get; }

		/// <summary>
		/// Get the database id of the element's domain.
		/// </summary>
		int DomainID { get; }

		/// <summary>
		/// Gets the data type of the header element's dimension.
		/// </summary>
		DataType DimensionDataType { get; }
		/// <summary>
		/// Returns a separate element of the same kind, so a new open header can be added without
		/// changing this one.
		/// </summary>
		IOpenHeaderElement Copy();
	}
}

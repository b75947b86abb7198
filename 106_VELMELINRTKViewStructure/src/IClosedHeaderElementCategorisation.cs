namespace VELMELIN.RTK.ViewStructure
{
	/// <summary>
	/// The member part of a closed header's categorisation; the setters let member ID, owner and
	/// code be assigned after construction.
	/// </summary>
	public interface IClosedHeaderElementCategorisation
	{
		/// <summary>
		/// Represents the database ID of the <see cref="IClosedHeaderElementCategorisation"/>'s member.
		/// </summary>
		int MemberID { get; set; }
		
		/// <summary>
		/// Represents the owner of the <see cref="IClosedHeaderElementCategorisation"/>'s member.
		/// </summary>
		string MemberOwner { get; set; }
		
		/// <summary>
		/// Represents the code of the <see cref="IClosedHeaderElementCategorisation"/>'s member.
		/// </summary>
		string MemberCode { get; set; }
	}
}

using System.Collections.Generic;

namespace VELMELIN.RTK.ViewStructure
{
	/// <summary>
	/// Specification of a member element. Member element is child element of
	/// closed header. Closed header element has fixed set of children to select from.
	/// </summary>
	public interface IMemberElement : IElement
	{
		/// <summary>
		/// Code of the member for which is closed header element created.
		/// </summary>
		string MemberCode { get; }

		/// <summary>
		/// Owner of the member for which is closed header element created.
		/// </summary>
		string MemberOwner { get; }

		/// <summary>
		/// Code of the dimension for which is header created.
		/// </summary>
		string DimensionCode { get; }

		/// <summary>
		/// Owner of the dimension for which is header created.
		/// </summary>
		string DimensionOwner { get; }

		/// <summary>
		/// Database ID of the dimension for which is header created.
		/// </summary>
		int DimensionID { get; }

		/// <summary>
		/// Code of the domain for which is header created.
		/// </summary>
		string DomainCode { get; }

		/// <summary>
		/// Owner of the domain for which is header created.
		/// </summary>
		string DomainOwner { get; }

		/// <summary>
		/// Database ID of the domain for which is header created.
		/// </summary>
		int DomainID { get; }

		/// <summary>
		/// Code of member specific to selected member of currency member.
		/// </summary>
		string CrtMemberCode { get; }

		/// <summary>
		/// Returns indicating whether member element is abstract 
		/// (virtual header element) or it can support data fact.
		/// </summary>
		bool IsAbstractHeader { get; }

		/// <summary>
		/// Returns depth level of the member. Root node of the hierarchy has level 0.
		/// </summary>
		int Level { get; }

		/// <summary>
		/// Gets collecion of child nodes.
		/// </summary>
		IReadOnlyCollection<IMemberElement> Children { get; }
	}
}

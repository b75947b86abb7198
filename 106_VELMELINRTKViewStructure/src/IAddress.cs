using System.Collections.Generic;

namespace VELMELIN.RTK.ViewStructure
{
	/// <summary>
	/// The header elements that locate a cell: one per axis, in order.
	/// </summary>
	public interface IAddress : IReadOnlyCollection<IHeaderElement>
	{
	}
}

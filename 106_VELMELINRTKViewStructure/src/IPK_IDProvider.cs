/*
 * Exposes a read-only sequence of integers under the name PK_ID.
 */
using System.Collections.Generic;

namespace VELMELIN.RTK.ViewStructure
{
	public interface IPK_IDProvider
	{
		IEnumerable<int> PK_ID { get; }
	}
}

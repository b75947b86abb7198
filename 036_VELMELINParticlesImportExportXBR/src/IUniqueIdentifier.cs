/*
 * Shared contract for model objects exposing a BigInteger identity.
 */
using System.Numerics;

namespace VELMELIN.Particles.ImportExport.XBRL.Model
{
	public interface IUniqueIdentifier
	{
		BigInteger UID { get; }
	}
}

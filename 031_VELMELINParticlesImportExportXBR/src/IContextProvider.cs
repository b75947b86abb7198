/*
 * Read-only view of contexts by UID and of the names mapped to and from each UID, as filled by
 * ContextProvider.
 */
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;
using System.Numerics;

namespace VELMELIN.Particles.ImportExport.XBRL.Common
{
    public interface IContextProvider
    {
        IReadOnlyDictionary<BigInteger, Context> Contexts { get; }
        IReadOnlyDictionary<BigInteger, IEnumerable<string>> UIDToNameMapping { get; }
        IReadOnlyDictionary<string, BigInteger> NameToUIDMapping { get; }
    }
}

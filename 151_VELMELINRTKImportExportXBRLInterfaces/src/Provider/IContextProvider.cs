using System.Collections.Generic;
using System.Numerics;
using VELMELIN.RTK.ImportExport.XBRL.Model.Context;
using VELMELIN.UniqueIdentifierLibrary;

namespace VELMELIN.RTK.ImportExport.XBRL.Interfaces.Provider
{
    /// <summary>
    /// Contexts by UID, and the names (e.g. "c-2") each context UID is written under.
    /// </summary>
    public interface IContextProvider
    {
        IReadOnlyDictionary<BigInteger, IEnumerable<string>> ContextIDToNameMapping { get; }

        ReadOnlyUniqueIdentifierCollection<Context> Contexts { get; }
    }
}

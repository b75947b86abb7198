/*
 * Holds the contexts and a map from context ID to a sequence of names. Internal members let code
 * inside this assembly fill them, and IContextProvider consumers get read-only views. The
 * constructor builds both views over the same internal instances.
 */
using System.Collections.Generic;
using System.Numerics;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Provider;
using VELMELIN.RTK.ImportExport.XBRL.Model.Context;
using VELMELIN.UniqueIdentifierLibrary;

namespace VELMELIN.RTK.ImportExport.XBRL.Etl.Provider
{
    public class ContextProvider : IContextProvider
    {
        private ReadOnlyUniqueIdentifierCollection<Context> _readOnlyContextCollection;

        public ContextProvider()
        {
            InternalContexts = new UniqueIdentifiersCollection<Context>();
            _readOnlyContextCollection = new ReadOnlyUniqueIdentifierCollection<Context>(InternalContexts);
            InternalContextIDToNameMapping = new Dictionary<BigInteger, IEnumerable<string>>();
        }

        internal UniqueIdentifiersCollection<Context> InternalContexts { get; }

        internal Dictionary<BigInteger, IEnumerable<string>> InternalContextIDToNameMapping { get; }

        /// <summary>
        /// Returns the same dictionary object typed as read-only, so entries added through
        /// InternalContextIDToNameMapping are visible here.
        /// </summary>
        public IReadOnlyDictionary<BigInteger, IEnumerable<string>> ContextIDToNameMapping => InternalContextIDToNameMapping;

        public ReadOnlyUniqueIdentifierCollection<Context> Contexts => _readOnlyContextCollection;
    }
}

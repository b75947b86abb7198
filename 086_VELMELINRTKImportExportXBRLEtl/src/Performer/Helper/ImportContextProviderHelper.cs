/*
 * Builds a name-to-ID lookup once, at construction, from the provider's ID-to-names mapping.
 * GetContext uses it to turn a fact's context name into an ID, and then uses that ID to fetch the
 * Context.
 */
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Provider;
using VELMELIN.RTK.ImportExport.XBRL.Model.Context;
using VELMELIN.RTK.ImportExport.XBRL.Model.Facts;

namespace VELMELIN.RTK.ImportExport.XBRL.Etl.Performer.Helper
{
    public class ImportContextProviderHelper
    {
        private readonly IContextProvider _contextProvider;
        private readonly IReadOnlyDictionary<string, BigInteger> _nameToIDMapping;

        public ImportContextProviderHelper(IContextProvider contextProvider)
        {
            _contextProvider = contextProvider;

            // The capacity is the total number of names across all IDs, so the dictionary never
            // needs to grow while it is filled.
            var capacity = contextProvider.ContextIDToNameMapping.SelectMany(x => x.Value).Count();
            var nameToIDMapping = new Dictionary<string, BigInteger>(capacity);

            foreach (var item in contextProvider.ContextIDToNameMapping)
            {
                foreach (var name in item.Value)
                {
                    // Add throws if the same name is listed under two IDs, so each name must map
                    // to exactly one ID.
                    nameToIDMapping.Add(name, item.Key);
                }
            }

            _nameToIDMapping = nameToIDMapping;
        }

        public Context GetContext(FactBase fact)
        {
            // If the fact's ContextID matches no known name, the indexer throws
            // KeyNotFoundException.
            var contextID = _nameToIDMapping[fact.ContextID];
            return _contextProvider.Contexts[contextID];
        }
    }
}

/*
 * Collects contexts keyed by a BigInteger UID and links each UID to the names that refer to it, in
 * both directions. Add stores the first context seen for a UID, maps each new name to that UID and
 * appends every given name to that UID's name list. The read-only properties return the live
 * dictionaries, so later Add calls show through them.
 */
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;
using System.Numerics;

namespace VELMELIN.Particles.ImportExport.XBRL.Common
{
    public sealed class ContextProvider : IContextProvider
    {
        private readonly Dictionary<BigInteger, Context> _contexts;
        private readonly Dictionary<BigInteger, IEnumerable<string>> _uidToNameMapping;
        private readonly Dictionary<string, BigInteger> _nameToUidMapping;

        public ContextProvider()
        {
            _contexts = new Dictionary<BigInteger, Context>();
            _uidToNameMapping = new Dictionary<BigInteger, IEnumerable<string>>();
            _nameToUidMapping = new Dictionary<string, BigInteger>();
        }

        public IReadOnlyDictionary<BigInteger, IEnumerable<string>> UIDToNameMapping => _uidToNameMapping;
        public IReadOnlyDictionary<BigInteger, Context> Contexts => _contexts;
        public IReadOnlyDictionary<string, BigInteger> NameToUIDMapping => _nameToUidMapping;
        public void Add(Context context, IEnumerable<string> name)
        {
            // A later context with an existing UID is dropped, and the stored one stays.
            if (!_contexts.ContainsKey(context.UID))
                _contexts.Add(context.UID, context);

            // A name already mapped keeps its first UID. The name still goes into this UID's list,
            // so the two mappings can disagree.
            foreach (var n in name)
                if (!_nameToUidMapping.ContainsKey(n))
                    _nameToUidMapping.Add(n, context.UID);

            if (_uidToNameMapping.ContainsKey(context.UID))
                _uidToNameMapping[context.UID] = _uidToNameMapping[context.UID].Concat(name);
            else
                _uidToNameMapping.Add(context.UID, name);
        }
    }
}

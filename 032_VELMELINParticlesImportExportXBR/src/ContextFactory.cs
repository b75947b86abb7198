/*
 * Assigns names of the form "c-N" to contexts, keyed by each context's UID, and keeps them in one
 * ContextProvider. The constructor registers an empty context under "c-1" and starts the counter
 * at 2, so new contexts are named c-2, c-3 and so on. AddContextDryRun reports the name a context
 * would get without storing it or advancing the counter. AddContext stores the context and
 * advances the counter. If the UID is already known, both return the first name stored for it.
 */
using VELMELIN.Particles.ImportExport.XBRL.Common;
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;
using VELMELIN.Particles.ImportExport.XBRL.Model.Utilities;
using System.Linq;

namespace VELMELIN.Particles.ImportExport.XBRL.Export
{
    public sealed class ContextFactory : IContextFactory
    {
        private const string CONTEXT_NAME_PATTERN = "c-{0}";
        public const string EMPTY_CONTEXT_NAME = "c-1";

        private readonly ContextProvider _contextProvider;
        private readonly IHashCodeUtility _hashCodeUtility;

        private int _contextCounter;

        public ContextFactory(IHashCodeUtility hashCodeUtility)
        {
            _contextProvider = new ContextProvider();
            _hashCodeUtility = hashCodeUtility;

            // Starts at 2 because "c-1" is taken by the empty context registered on the next line.
            _contextCounter = 2;
            AddEmptyContext();
        }

        public IContextProvider ContextProvider => _contextProvider;

        public string AddContextDryRun(Context context)
        {
            if (!_contextProvider.Contexts.ContainsKey(context.UID))
                return string.Format(CONTEXT_NAME_PATTERN, _contextCounter);

            return _contextProvider.UIDToNameMapping[context.UID].First();
        }

        public string AddContext(Context context)
        {
            if (!_contextProvider.Contexts.ContainsKey(context.UID))
            {
                string name = string.Format(CONTEXT_NAME_PATTERN, _contextCounter++);
                _contextProvider.Add(context, new[] { name });
                return name;
            }

            return _contextProvider.UIDToNameMapping[context.UID].First();
        }

        private void AddEmptyContext()
        {
            var emptyContext = new Context(Enumerable.Empty<ContextElement>(), _hashCodeUtility);
            _contextProvider.Add(emptyContext, new[] { EMPTY_CONTEXT_NAME });
        }
    }
}

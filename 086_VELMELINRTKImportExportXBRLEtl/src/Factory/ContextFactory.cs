/*
 * Collects XBRL contexts and gives each one a generated name, exposing both through
 * IContextProvider. The constructor first registers an empty context named "c-1", so later
 * contexts are named from "c-2" upward by one shared counter. AddContext skips a context already
 * in the list; otherwise it appends it and adds a new name to the name list stored under its UID.
 */
using System.Collections.Generic;
using VELMELIN.RTK.ImportExport.XBRL.Etl.Provider;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Factory;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Provider;
using VELMELIN.RTK.ImportExport.XBRL.Model.Context;

namespace VELMELIN.RTK.ImportExport.XBRL.Etl.Factory
{
    public class ContextFactory : IContextFactory
    {
        private const string CONTEXT_NAME_PATTERN = "c-{0}";
        private const string EMPTY_CONTEXT_NAME = "c-1";
        private ContextProvider _contextProvider;
        private int _contextCounter;

        public ContextFactory()
        {
            _contextProvider = new ContextProvider();
            // Starts at 2 because "c-1" is reserved for the empty context that the next line adds.
            _contextCounter = 2;
            AddEmptyContext();
        }

        public IContextProvider ContextProvider => _contextProvider;

        public void AddContext(Context context)
        {
            // A context already present gets no new name, and the counter does not advance.
            if (!_contextProvider.InternalContexts.Contains(context))
            {
                _contextProvider.InternalContexts.Add(context);

                // Distinct contexts with the same UID share one name list; for example, the first
                // gets "c-2" and a second, added next, appends "c-3" to that list.
                if (_contextProvider.InternalContextIDToNameMapping.ContainsKey(context.UID))
                {
                    if (_contextProvider.InternalContextIDToNameMapping[context.UID] is List<string> contextNames)
                    {
                        contextNames.Add(string.Format(CONTEXT_NAME_PATTERN, _contextCounter++));
                    }
                    else
                    {
                        // Values in the name mapping are not typed as List<string>, so any other
                        // value ends the add with this exception.
                        throw new System.InvalidOperationException($"{_contextProvider.InternalContextIDToNameMapping[context.UID]?.GetType()} is not of type List<string>, co new context cannot be added");
                    }
                }
                else
                {
                    _contextProvider.InternalContextIDToNameMapping.Add(context.UID, new List<string>() { string.Format(CONTEXT_NAME_PATTERN, _contextCounter++) });
                }
            }
        }

        private void AddEmptyContext()
        {
            Context emptyContext = new Context(new List<ContextElement>());
            _contextProvider.InternalContexts.Add(emptyContext);
            _contextProvider.InternalContextIDToNameMapping.Add(emptyContext.UID, new List<string>() { EMPTY_CONTEXT_NAME });
        }
    }
}

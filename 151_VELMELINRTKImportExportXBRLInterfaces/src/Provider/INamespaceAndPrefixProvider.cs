using System.Collections.Generic;

namespace VELMELIN.RTK.ImportExport.XBRL.Interfaces.Provider
{
    /// <summary>
    /// The model's namespaces and prefixes; the lookups return null for an unknown value.
    /// </summary>
    public interface INamespaceAndPrefixProvider
    {
        IReadOnlyDictionary<string, string> NamespaceToPrefixMapping { get; }

        string GetPrefix(string @namespace);

        string GetNamespace(string prefix);
    }
}

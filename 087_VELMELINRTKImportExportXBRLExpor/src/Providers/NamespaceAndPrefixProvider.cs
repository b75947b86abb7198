/*
 * Loads every distinct namespace and prefix pair from a view once, when the object is built, into
 * a dictionary keyed by namespace. Lookups work in both directions: a prefix is found from its
 * namespace through the key, and a namespace is found from its prefix by scanning the values.
 */
#region Using Directives

using VELMELIN.DAL.Connector;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Provider;
using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace VELMELIN.RTK.ImportExport.XBRL.Exporter.Providers
{
    public class NamespaceAndPrefixProvider : INamespaceAndPrefixProvider
    {
        private const string QUERY = @"SELECT DISTINCT gnp.Namespace, gnp.Prefix FROM vwGetNamespacesPrefixes gnp;";

        public NamespaceAndPrefixProvider(IDatabase database)
        {
            NamespaceToPrefixMapping = GetMapping(database);
        }

        public IReadOnlyDictionary<string, string> NamespaceToPrefixMapping { get; }

        public string GetPrefix(string @namespace)
        {
            if (!NamespaceToPrefixMapping.ContainsKey(@namespace))
            {
                //not found return null 
                return null;
            }

            return NamespaceToPrefixMapping[@namespace];
        }

        public string GetNamespace(string prefix)
        {
            // An unknown prefix returns null, and Single throws InvalidOperationException when two
            // namespaces share the prefix.
            if (!NamespaceToPrefixMapping.Any(x => x.Value == prefix))
            {
                return null;
            }
            var match = NamespaceToPrefixMapping.Single(x => x.Value == prefix);

            return match.Key;
        }

        Dictionary<string, string> GetMapping(IDatabase database)
        {
            var mapping = new Dictionary<string, string>();
            using (var reader = database.ExecuteReader(QUERY))
            {
                while (reader.Read())
                {
                    // Add throws ArgumentException if the view returns one namespace with two
                    // different prefixes, because DISTINCT applies to the pair, not to the
                    // namespace alone.
                    mapping.Add(reader.GetString(0), reader.GetString(1));
                }
            }
            return mapping;
        }
    }
}

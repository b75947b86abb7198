/*
 * Resolves a qualified name written as element text, such as "p:x", into namespace, prefix and
 * local name, using the namespace declarations in scope on the element. A prefix can then be
 * renamed through an optional mapping, and GetLocalName joins prefix and name back together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace VELMELIN.RTK.ImportExport.XBRL.Importer.Helpers
{
    public struct QName
    {
        private const char SEPARATOR = ':';

        public QName(XElement element, IReadOnlyDictionary<string, string> prefixes = null)
        {
            // For text "p:x" Name becomes "x". Text with no colon, or with more than one, takes
            // the else branch, and Name is still the last segment.
            string[] parts = element.Value.Split(SEPARATOR);
            Name = parts.Last();
            if (parts.Count() == 2)
            {
                string prefix = parts.First();
                // Walks from the element outward to the first ancestor that declares the prefix.
                // If none declares it, Namespace is the empty string.
                Namespace = element.AncestorsAndSelf().Select(x => x.GetNamespaceOfPrefix(prefix)).Where(x => x != null).FirstOrDefault()?.NamespaceName ?? string.Empty;
                Prefix = prefix;
            }
            else
            {
                string @namespace = element.Name.NamespaceName;
                Namespace = @namespace;
                // With no prefix in the text, the namespace of the element's own name is used, and
                // the prefix comes from the nearest ancestor declaring it, or is empty.
                Prefix = element.AncestorsAndSelf().Select(x => x.GetPrefixOfNamespace((XNamespace)@namespace)).FirstOrDefault(x => !string.IsNullOrEmpty(x)) ?? string.Empty;
            }

            // The lookup uses the prefix resolved above, so the mapping renames prefixes after
            // namespace resolution.
            if (prefixes != null && prefixes.ContainsKey(Prefix) )
            {
                Prefix = prefixes[Prefix];
            }
        }

        public string Namespace { get; }

        public string Prefix { get; }

        public string Name { get; }

        public string GetLocalName()
        {
            // For Prefix "p" and Name "x" this gives "p:x". An empty prefix yields just "x".
            if (!string.IsNullOrEmpty(Prefix))
            {
                return Prefix + ":" + Name;
            }
            return Name;
        }

        public override string ToString()
        {
            return "Namespace: " + Namespace + ", Prefix: " + Prefix + ", Name: " + Name;
        }
    }
}

/*
 * Helpers for derived resolvers that build QNames from XML. A QName can come from an element's own
 * name, from an XName seen in an element's scope, or from a prefixed string value resolved against
 * the namespaces declared in that element's scope.
 */
using System.Xml.Linq;
using VELMELIN.DPM.Model.Codes;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Resolvers
{
    public abstract class XbrlResolverBase
    {
        protected QName GetQName(XElement element) => GetQName(element.Name, element);

        protected QName GetQName(XName name, XElement element)
        {
            // The prefix is null when the namespace is the default one or is not declared, and
            // then becomes an empty string.
            var prefix = element.GetPrefixOfNamespace(name.Namespace);
            return new QName(name.NamespaceName, prefix ?? string.Empty, name.LocalName);
        }

        protected QName GetQName(string value, XElement element)
        {
            // For p:x the prefix p is looked up in scope. For plain x the element's own namespace
            // is used. For text with more than one colon, only the last part is kept, and the
            // value is handled as unprefixed.
            var parts = value.Split(":");
            var localName = parts[parts.Length - 1];
            if (parts.Length == 2)
            {
                var prefix = parts[0];
                // A prefix with no declaration in scope throws InvalidOperationException.
                var ns = element.GetNamespaceOfPrefix(prefix) ?? throw new InvalidOperationException($"Unable to find namespace for prefix {prefix}.");
                return new QName(ns.NamespaceName, prefix, localName);
            }
            else
            {
                var elementName = element.Name;
                var elementPrefix = element.GetPrefixOfNamespace(elementName.NamespaceName) ?? string.Empty;
                return new QName(elementName.NamespaceName, elementPrefix, localName);
            }
        }
    }
}

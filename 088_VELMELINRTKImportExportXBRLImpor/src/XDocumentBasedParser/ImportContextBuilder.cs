/*
 * Turns one XBRL context element into a Context by reading the dimension children of its scenario.
 * A child that contains an element becomes a typed entry. A child holding only text becomes an
 * explicit entry. Both are keyed "prefix:name", and every prefix is passed through the prefixes
 * mapping when it holds that key. A context without a scenario gives an empty Context. The XNames
 * used for matching are built once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Provider;
using VELMELIN.RTK.ImportExport.XBRL.Importer.Helpers;
using VELMELIN.RTK.ImportExport.XBRL.Model.Context;

namespace VELMELIN.RTK.ImportExport.XBRL.Importer.XDocumentBasedParser
{
    public class ImportContextBuilder : IImportContextBuilder
    {
        /// <summary>
        /// Namespace-qualified names, built once so that each call compares against the same XName
        /// objects.
        /// </summary>
        private readonly XName _scenarioName;
        private readonly XName _nilAttributeName;

        public ImportContextBuilder()
        {
            _scenarioName = XName.Get(NamespacesAndNames.SCENARIO_ELEMENT, NamespacesAndNames.XBRL_NAMESPACE);
            _nilAttributeName = XName.Get(NamespacesAndNames.NIL_ATTRIBUTE, NamespacesAndNames.XMLSCHEMA_INSTANCE_NAMESPACE);
        }

        /// <summary>
        /// The root xbrlElement is used only to find prefixes for typed members. The prefixes
        /// argument must be non-null whenever the scenario has children, because ContainsKey is
        /// called on it.
        /// </summary>
        public Context GetContext(XElement xbrlElement, XElement context, IReadOnlyDictionary<string, string> prefixes)
        {
            var contextElements = new List<ContextElement>();
            XElement scenario = context.Element(_scenarioName);
            if (scenario != null)
            {
                foreach (var item in scenario.Elements())
                {
                    // The dimension attribute is required and must contain a colon. For example,
                    // dimension "a:d" with mapping {a→b} gives the key "b:d". A missing attribute
                    // or a missing colon throws.
                    string[] dimensionparts = item.Attribute(NamespacesAndNames.DIMENSION_ATTRIBUTE).Value.Split(':');
                    string dimensionprefix = dimensionparts[0];
                    string dimensionname = dimensionparts[1];
                    string dimensionprefixName = prefixes.ContainsKey(dimensionprefix) ? prefixes[dimensionprefix] : dimensionprefix;
                    // Having a child element is what separates a typed member from an explicit
                    // one.
                    if (item.HasElements)
                    {
                        string innerElementValue = GetInnerValueForTypedDimension(xbrlElement, prefixes, item);
                        bool isNull = IsNull(item);
                        var typedContext = new TypedContext(dimensionprefixName + ":" + dimensionname, innerElementValue, isNull);
                        contextElements.Add(typedContext);
                    }
                    else
                    {
                        string innerElementValue = GetInnerValueForExplicitDimension(prefixes, item);
                        const string separator = ":";
                        var explicitContext = new ExplicitContext(dimensionprefixName + separator + dimensionname, innerElementValue);
                        contextElements.Add(explicitContext);
                    }
                }
                return new Context(contextElements);
            }
            return new Context(new List<ContextElement>());
        }

        /// <summary>
        /// Returns true only when there is no child at all. That case is unreachable here, because
        /// it is called only on the typed branch. Otherwise it returns the child's xsi:nil value,
        /// which Convert.ToBoolean parses case-insensitively as "true" or "false" and rejects any
        /// other text.
        /// </summary>
        private bool IsNull(XElement item)
        {
            if (item.HasElements)
            {
                // Single throws if the member has more than one child element.
                XElement xElement = item.Elements().Single();
                XAttribute attribute = xElement.Attribute(_nilAttributeName);
                if (attribute != null)
                {
                    return Convert.ToBoolean(attribute.Value);
                }

                return false;
            }
            return true;
        }

        private string GetInnerValueForExplicitDimension(IReadOnlyDictionary<string, string> prefixes, XElement item)
        {
            const string separator = ":";
            // Member text "a:m" with mapping {a→b} becomes "b:m". Text without a colon throws at
            // index 1.
            string[] strParts = item.Value.Split(':');
            string prefix = strParts[0];
            string prefixName = prefixes.ContainsKey(prefix) ? prefixes[prefix] : prefix;

            return prefixName + separator + strParts[1];
        }

        private string GetInnerValueForTypedDimension(XElement xbrlElement, IReadOnlyDictionary<string, string> prefixes, XElement item)
        {
            // The same single-child rule as in IsNull applies here.
            XElement typedMemberContent = item.Elements().Single();
            string localName = typedMemberContent.Name.LocalName;
            XNamespace namespaceName = typedMemberContent.Name.Namespace;
            string prefix = GetPrefix(xbrlElement, namespaceName, typedMemberContent);

            string prefixName = prefixes.ContainsKey(prefix) ? prefixes[prefix] : prefix;
            // Value concatenates all descendant text, so any nested markup inside the typed member
            // is flattened.
            string innerValue = typedMemberContent.Value;

            // For example, a member named id in a namespace whose prefix maps to "b", holding 42,
            // becomes the string "<b:id>42</b:id>".
            return $"<{prefixName}:{localName}>{innerValue}</{prefixName}:{localName}>";
        }

        /// <summary>
        /// Prefers the prefix declared on the root element, then walks from the member outward.
        /// First throws when no element declares a non-empty prefix, for instance when only a
        /// default namespace is used.
        /// </summary>
        private string GetPrefix(XElement xbrlElement, XNamespace @namespace, XElement item)
        {
            string prefix = xbrlElement.GetPrefixOfNamespace(@namespace);
            if (!string.IsNullOrEmpty(prefix))
            {
                return prefix;
            }

            return item.AncestorsAndSelf().Select(x => x.GetPrefixOfNamespace(@namespace)).First(x => !string.IsNullOrEmpty(x));
        }
    }
}

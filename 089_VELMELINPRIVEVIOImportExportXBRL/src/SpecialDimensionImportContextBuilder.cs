/*
 * Builds XBRL contexts by letting a standard ImportContextBuilder parse the context element, then
 * wrapping each explicit dimension element whose dimension is in a configured list as a
 * SpecialExplicitContextElement.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using VELMELIN.RTK.ImportExport.XBRL.Importer.XDocumentBasedParser;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Provider;
using VELMELIN.RTK.ImportExport.XBRL.Model.Context;

namespace VELMELIN.RTK.ImportExport.XBRL.ImporterV2
{
    public class SpecialDimensionImportContextBuilder : IImportContextBuilder
    {
        /// <summary>
        /// Queried once per explicit element, so a lazily built sequence is evaluated again on each
        /// check.
        /// </summary>
        private readonly IEnumerable<string> _specialDimensions;
        private readonly ImportContextBuilder _importContextBuilder;

        public SpecialDimensionImportContextBuilder(IEnumerable<string> specialDimensions)
        {
            _specialDimensions = specialDimensions;
            // The inner builder does all XML parsing; this class only rewrites its result.
            _importContextBuilder = new ImportContextBuilder();
        }

        public Context GetContext(XElement xbrlElement, XElement context, IReadOnlyDictionary<string, string> prefixes)
        {
            var parsedContext = _importContextBuilder.GetContext(xbrlElement, context, prefixes);

            var contextElements = parsedContext.Elements;

            var modifiedContextElements = new List<ContextElement>();

            foreach (var contextElement in contextElements)
            {
                // Elements that are not explicit, or whose dimension is not listed, pass through
                // unchanged and in their original order.
                if (contextElement is ExplicitContext explicitContext && _specialDimensions.Contains(explicitContext.Dimension))
                {
                    modifiedContextElements.Add(new SpecialExplicitContextElement(explicitContext));
                }
                else
                {
                    modifiedContextElements.Add(contextElement);
                }
            }

            return new Context(modifiedContextElements);
        }
    }
}

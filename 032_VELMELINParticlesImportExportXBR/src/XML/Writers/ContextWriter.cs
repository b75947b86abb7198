/*
 * Builds one xbrli:context element for a given context id. The entity identifier and the period
 * instant come from the report, so every context in the document shares them. Only the scenario
 * differs, and it is built from the context's elements through the explicit and typed member
 * writers. The root xbrl element is passed along so each writer can register the namespaces its
 * output needs.
 */
using VELMELIN.Particles.ImportExport.XBRL.Export.XML.Helpers;
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;
using VELMELIN.Particles.ReportRepository;
using System.Linq;
using System.Xml.Linq;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.XML.Writers
{
    public sealed class ContextWriter : IContextWriter
    {
        private readonly IExplicitContextWriter _explicitContextWriter;
        private readonly ITypedContextWriter _typedContextWriter;

        public ContextWriter(IExplicitContextWriter explicitContextWriter, ITypedContextWriter typedContextWriter)
        {
            _explicitContextWriter = explicitContextWriter;
            _typedContextWriter = typedContextWriter;
        }

        public XElement GetContextElement(XElement xbrlElement, Context context, string contextId, IReport report)
        {
            // Creating context element
            var contextElement = new XElement(XName.Get("context", "http://www.xbrl.org/2003/instance"));
            contextElement.SetAttributeValue("id", contextId);

            // Creating entity element
            var entityElement = new XElement(XName.Get("entity", "http://www.xbrl.org/2003/instance"));
            var identifierElement = new XElement(XName.Get("identifier", "http://www.xbrl.org/2003/instance"));
            identifierElement.SetAttributeValue("scheme", report.Scheme);
            identifierElement.SetValue(report.Identifier);

            entityElement.Add(identifierElement);
            contextElement.Add(entityElement);

            // Creating date element
            var periodElement = new XElement(XName.Get("period", "http://www.xbrl.org/2003/instance"));
            var instantElement = new XElement(XName.Get("instant", "http://www.xbrl.org/2003/instance"));
            // Invariant culture keeps the format to a four-digit year, two-digit month and
            // two-digit day, whatever the current culture.
            instantElement.SetValue(report.Date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));

            periodElement.Add(instantElement);
            contextElement.Add(periodElement);

            // Creating scenario element
            if (context.Elements.Any())
            {
                var scenarioElement = new XElement(XName.Get("scenario", "http://www.xbrl.org/2003/instance"));

                foreach (var element in context.Elements)
                {
                    // Elements that are neither explicit nor typed are skipped silently.
                    if (element is ExplicitContext explicitContext)
                    {
                        scenarioElement.Add(_explicitContextWriter.GetExplicitContextElement(xbrlElement, explicitContext));
                    }
                    else if (element is TypedContext typedContext)
                    {
                        scenarioElement.Add(_typedContextWriter.GetTypedContextElement(xbrlElement, typedContext));
                    }
                }

                contextElement.Add(scenarioElement);
            }

            // Registered on the root, so the xbrli prefix is declared once there and not on each
            // context.
            xbrlElement.AddNamespace("http://www.xbrl.org/2003/instance", "xbrli");

            return contextElement;
        }
    }
}

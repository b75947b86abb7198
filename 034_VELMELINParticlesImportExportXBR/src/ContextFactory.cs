/*
 * Builds a context provider from an XBRL instance by visiting every xbrli:context element anywhere
 * in the document and registering it under its id. A context with a scenario is turned into a
 * Context by the context resolver, and a context without one gets an empty Context.
 */
using System.Xml.Linq;
using VELMELIN.Particles.ImportExport.XBRL.Common;
using VELMELIN.Particles.ImportExport.XBRL.Import.Etls;
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;
using VELMELIN.Particles.ImportExport.XBRL.Model.Utilities;

namespace VELMELIN.Particles.ImportExport.XBRL.Import;

public sealed class ContextFactory : IContextFactory
{
    private readonly IContextResolver _contextResolver;
    private readonly IHashCodeUtility _hashCodeUtility;

    public ContextFactory(IContextResolver contextResolver, IHashCodeUtility hashCodeUtility)
    {
        _contextResolver = contextResolver;
        _hashCodeUtility = hashCodeUtility;
    }

    public IContextProvider GetContextProvider(XDocument xbrlDocument)
    {
        var result = new ContextProvider();
        var contextElements = xbrlDocument.Descendants(XName.Get("context", "http://www.xbrl.org/2003/instance"));

        foreach (var contextElement in contextElements)
        {
            // A context without an id attribute stops the whole build with an
            // InvalidOperationException that includes the offending element.
            var id = contextElement.Attribute("id")?.Value ?? throw new InvalidOperationException($"Unable to find context ID in context element:\n{contextElement}");

            // SingleOrDefault throws if one context holds more than one scenario element.
            var scenarioElement = contextElement.Descendants(XName.Get("scenario", "http://www.xbrl.org/2003/instance")).SingleOrDefault();

            if (scenarioElement is not null)
            {
                var context = _contextResolver.GetContext(scenarioElement);

                result.Add(context, [id]);
            }
            else
            {
                result.Add(new Context([], _hashCodeUtility), [id]);
            }
        }

        return result;
    }
}

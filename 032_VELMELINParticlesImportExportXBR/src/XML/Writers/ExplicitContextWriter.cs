/*
 * Writes one xbrldi:explicitMember element, with the dimension as an attribute and the member as
 * text. It registers on the root element the namespaces of the dimension and member QNames and of
 * xbrldi, so the prefixes used in both values resolve in the saved document.
 */
using VELMELIN.Particles.ImportExport.XBRL.Export.XML.Helpers;
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;
using System.Xml.Linq;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.XML.Writers
{
    public sealed class ExplicitContextWriter : IExplicitContextWriter
    {
        public XElement GetExplicitContextElement(XElement xbrlElement, ExplicitContext explicitContext)
        {
            var element = new XElement(XName.Get("explicitMember", "http://xbrl.org/2006/xbrldi"));
            element.SetAttributeValue("dimension", explicitContext.Dimension);
            element.SetValue(explicitContext.Value);

            xbrlElement.AddNamespace(explicitContext.DimensionQName.Namespace, explicitContext.DimensionQName.Prefix);
            xbrlElement.AddNamespace(explicitContext.MemberQName.Namespace, explicitContext.MemberQName.Prefix);
            xbrlElement.AddNamespace("http://xbrl.org/2006/xbrldi", "xbrldi");

            return element;
        }
    }
}

/*
 * Creates the root xbrli xbrl element and declares the xbrli and xlink prefixes on it. The other
 * writers add more namespace declarations to this same element. A writer that declares one of
 * these two prefixes again only replaces the same value.
 */
using System.Xml.Linq;
using VELMELIN.Particles.ImportExport.XBRL.Export.XML.Helpers;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.XML.Writers;

public sealed class XbrlElementWriter : IXbrlElementWriter
{
    private const string XbrlInstanceNamespace = "http://www.xbrl.org/2003/instance";
    private const string XLinkNamespace = "http://www.w3.org/1999/xlink";

    public XElement GetXbrlElement()
    {
        var xbrlElement = new XElement(XName.Get("xbrl", XbrlInstanceNamespace));

        xbrlElement.AddNamespace(XbrlInstanceNamespace, "xbrli");
        xbrlElement.AddNamespace(XLinkNamespace, "xlink");

        return xbrlElement;
    }
}

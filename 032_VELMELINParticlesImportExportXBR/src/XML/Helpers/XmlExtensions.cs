/*
 * Declares a namespace prefix as an xmlns attribute. Setting a prefix that already exists replaces
 * its URI instead of adding a duplicate.
 */
using System.Xml.Linq;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.XML.Helpers;

public static class XmlExtensions
{
    public static void AddNamespace(this XElement element, string @namespace, string prefix)
    {
        element.SetAttributeValue(XNamespace.Xmlns + prefix, @namespace);
    }
}

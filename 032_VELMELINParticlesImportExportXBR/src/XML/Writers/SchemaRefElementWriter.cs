/*
 * Builds the schemaRef element that links the instance to the module schema. It uses an xlink href
 * of the SchemaRef of the module, with type "simple". It also declares the xlink and link prefixes
 * on the root element.
 */
using System.Xml.Linq;
using VELMELIN.DPM.DTO.Model.Reporting;
using VELMELIN.Particles.ImportExport.XBRL.Export.XML.Helpers;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.XML.Writers;

public sealed class SchemaRefElementWriter : ISchemaRefElementWriter
{
    public XElement GetSchemaRefElement(XElement xbrlElement, IModule module)
    {
        var schemaRefElement = new XElement(XName.Get("schemaRef", "http://www.xbrl.org/2003/linkbase"));

        // The href holds the module's SchemaRef exactly as given.
        schemaRefElement.SetAttributeValue(XName.Get("href", "http://www.w3.org/1999/xlink"), module.SchemaRef);
        schemaRefElement.SetAttributeValue(XName.Get("type", "http://www.w3.org/1999/xlink"), "simple");

        xbrlElement.AddNamespace("http://www.w3.org/1999/xlink", "xlink");
        xbrlElement.AddNamespace("http://www.xbrl.org/2003/linkbase", "link");

        return schemaRefElement;
    }
}

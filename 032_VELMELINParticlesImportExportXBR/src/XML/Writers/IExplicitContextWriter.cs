/*
 * Declares creation of the XML element for an explicit context, given the xbrl element.
 */
using System.Xml.Linq;
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.XML.Writers
{
    public interface IExplicitContextWriter
    {
        XElement GetExplicitContextElement(XElement xbrlElement, ExplicitContext explicitContext);
    }
}

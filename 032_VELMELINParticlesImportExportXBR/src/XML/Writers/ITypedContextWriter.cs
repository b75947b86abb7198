/*
 * Declares creation of the XML element for a typed context, given the xbrl element.
 */
using System.Xml.Linq;
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.XML.Writers
{
    public interface ITypedContextWriter
    {
        XElement GetTypedContextElement(XElement xbrlElement, TypedContext typedContext);
    }
}

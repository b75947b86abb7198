/*
 * Declares creation of the XML element for one context, given the xbrl element, the report and the
 * context's id.
 */
using System.Xml.Linq;
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.XML.Writers
{
    public interface IContextWriter
    {
        XElement GetContextElement(XElement xbrlElement, Context context, string contextId, IReport report);
    }
}

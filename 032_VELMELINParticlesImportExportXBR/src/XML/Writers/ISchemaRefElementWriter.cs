/*
 * Declares creation of the schema reference element for a module, given the xbrl element.
 */
using System.Xml.Linq;
using VELMELIN.DPM.DTO.Model.Reporting;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.XML.Writers
{
    public interface ISchemaRefElementWriter
    {
        XElement GetSchemaRefElement(XElement xbrlElement, IModule module);
    }
}

/*
 * Declares creation of the root xbrl element that the other writers receive.
 */
using System.Xml.Linq;
using VELMELIN.Particles.ImportExport.XBRL.Common;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.XML.Writers
{
    public interface IXbrlElementWriter
    {
        public XElement GetXbrlElement();
    }
}

/*
 * Declares one method that builds a fact provider from a parsed XBRL XDocument.
 */
using System.Xml.Linq;

namespace VELMELIN.Particles.ImportExport.XBRL.Import
{
    public interface IFactFactory
    {
        Common.IFactProvider GetFactProvider(XDocument xbrlDocument);
    }
}

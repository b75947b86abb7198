/*
 * Declares one method that builds a context provider from a parsed XBRL XDocument.
 */
using System.Xml.Linq;

namespace VELMELIN.Particles.ImportExport.XBRL.Import
{
    public interface IContextFactory
    {
        Common.IContextProvider GetContextProvider(XDocument xbrlDocument);
    }
}

/*
 * Declares one method that builds a Context from a scenario XML element.
 */
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;
using System.Xml.Linq;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls
{
    public interface IContextResolver
    {
        Context GetContext(XElement scenarioElement);
    }
}

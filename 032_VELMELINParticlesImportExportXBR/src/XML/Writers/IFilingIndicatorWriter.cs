/*
 * Declares creation of the element holding all filing indicators, tied to the given context id.
 */
using System.Xml.Linq;
using VELMELIN.Particles.ImportExport.XBRL.Model;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.XML.Writers
{
    public interface IFilingIndicatorWriter
    {
        XElement GetFilingIndicatorElement(XElement xbrlElement, IEnumerable<FilingIndicator> filingIndicators, string contextId);
    }
}

/*
 * Declares assembly of a complete XBRL XDocument from a report, its facts, its contexts and the
 * filing indicators to record.
 */
using System.Xml.Linq;
using VELMELIN.Particles.ImportExport.XBRL.Common;
using VELMELIN.Particles.ImportExport.XBRL.Model;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.XML
{
    public interface IXbrlBuilder
    {
        XDocument GetXDocument(IReport report, IFactProvider factProvider, IContextProvider contextProvider,
            IEnumerable<FilingIndicator> filingIndicators);
    }
}

/*
 * Declares one method that reads the filing indicators for a report from a whole XDocument and
 * returns them as a sequence.
 */
using VELMELIN.Particles.FilingIndicatorRepository;
using VELMELIN.Particles.ReportRepository;
using System.Collections.Generic;
using System.Xml.Linq;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Resolvers
{
    public interface IFilingIndicatorResolver
    {
        IEnumerable<IFilingIndicator> ResolveFilingIndicators(XDocument document, IReport report);
    }
}

/*
 * Reads the filing indicators of an XBRL instance and reports one result for each indicator the
 * repository knows for the report. Each result is flagged as listed and filed, listed but not
 * filed, or not listed. An instance without any filingIndicator element yields an empty sequence
 * rather than a set of not-listed entries.
 */
using System.Xml.Linq;
using VELMELIN.Particles.FilingIndicatorRepository;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Resolvers
{
    public sealed class FilingIndicatorResolver : IFilingIndicatorResolver
    {
        private readonly IFilingIndicatorRepository _filingIndicatorRepository;

        public FilingIndicatorResolver(IFilingIndicatorRepository filingIndicatorRepository)
        {
            _filingIndicatorRepository = filingIndicatorRepository;
        }

        public IEnumerable<IFilingIndicator> ResolveFilingIndicators(XDocument document, IReport report)
        {
            var filingIndicatorsElement = document.Descendants(XName.Get("fIndicators", "http://www.eurofiling.info/xbrl/ext/filing-indicators"));
            if (filingIndicatorsElement is not null)
            {
                // Collects the indicators from every fIndicators block in the document.
                var filingIndicators = filingIndicatorsElement.Elements(XName.Get("filingIndicator", "http://www.eurofiling.info/xbrl/ext/filing-indicators"));
                if (filingIndicators.Any())
                {
                    // Keyed by the element text, so a code repeated in the instance makes
                    // ToDictionary throw ArgumentException; a missing filed attribute is stored as
                    // null.
                    var filingIndicatorValues = filingIndicators.ToDictionary(x => x.Value, x => x.Attribute(XName.Get("filed", "http://www.eurofiling.info/xbrl/ext/filing-indicators"))?.Value);
                    var returnValues = new List<IFilingIndicator>();
                    foreach (var filingIndicator in _filingIndicatorRepository.GetFilingIndicatorsForReport(report))
                    {
                        // A null filed value counts as filed. Text other than true or false makes
                        // Convert.ToBoolean throw FormatException.
                        if (filingIndicatorValues.ContainsKey(filingIndicator.Table.FilingIndicatorCode))
                            if(filingIndicatorValues[filingIndicator.Table.FilingIndicatorCode] is null || Convert.ToBoolean(filingIndicatorValues[filingIndicator.Table.FilingIndicatorCode]))
                                returnValues.Add(new FilingIndicator(true, true, filingIndicator.Table, report));
                            else
                                returnValues.Add(new FilingIndicator(true, false, filingIndicator.Table, report));
                        else
                            returnValues.Add(new FilingIndicator(false, false, filingIndicator.Table, report));
                    }
                    // Holds one entry per repository indicator; codes in the instance that the
                    // repository does not know are dropped.
                    return returnValues;
                }
            }

            return Enumerable.Empty<IFilingIndicator>();
        }
    }
}

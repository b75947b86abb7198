/*
 * Bundles everything gathered from reading one XBRL document into a single object: the filing
 * indicators, the currency map, the fact and context providers, and the report. References are
 * stored exactly as passed, with no null checks, and cannot be changed afterwards.
 */
using System.Collections.Generic;
using VELMELIN.RTK.FilingIndicatorRepository;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Provider;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.RTK.ImportExport.XBRL.Importer.Helpers
{
    internal class XDocumentReadingResult
    {
        public XDocumentReadingResult(IEnumerable<IFilingIndicator> filingIndicators, IReadOnlyDictionary<string, string> currencies, IFactProvider factProvider, IContextProvider contextProvider, IReport report)
        {
            FilingIndicators = filingIndicators;
            Currencies = currencies;
            FactProvider = factProvider;
            ContextProvider = contextProvider;
            Report = report;
        }

        public IEnumerable<IFilingIndicator> FilingIndicators { get; }

        public IReadOnlyDictionary<string, string> Currencies { get; }

        public IFactProvider FactProvider { get; }

        public IContextProvider ContextProvider { get; }

        public IReport Report { get; }
    }
}

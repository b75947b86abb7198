/*
 * Wraps an existing filing indicator and passes its XBRL code and table straight through. It adds
 * the filed flag supplied at import time and always reports itself as reported.
 */
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.FilingIndicatorRepository;

namespace VELMELIN.RTK.ImportExport.XBRL.Importer.Helpers.FilingIndicatorHelpers
{
    internal class ImportFilingIndicator : IFilingIndicator
    {
        private readonly IFilingIndicator _filingIndicator;

        public ImportFilingIndicator(IFilingIndicator filingIndicator, bool isFiled)
        {
            IsFiled = isFiled;
            _filingIndicator = filingIndicator;
        }

        public string XBRLFilingIndicator => _filingIndicator.XBRLFilingIndicator;

        /// <summary>
        /// Fixed to true, whatever the wrapped indicator says.
        /// </summary>
        public bool IsReported => true;

        public bool IsFiled { get; }

        public ITable Table => _filingIndicator.Table;

        public override string ToString()
        {
            return $"{XBRLFilingIndicator} filed={IsFiled}";
        }
    }
}

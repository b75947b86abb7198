/*
 * Immutable filing indicator model whose four values are fixed at construction. The second
 * constructor copies the values of any other IFilingIndicator into a new instance of this type.
 */
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.FilingIndicatorRepository.SQLite.Models
{
    internal class FilingIndicator : IFilingIndicator
    {
        public FilingIndicator(string xbrlFilingIndicator, bool isReported, bool isFiled, ITable table)
        {
            XBRLFilingIndicator = xbrlFilingIndicator;
            IsReported = isReported;
            IsFiled = isFiled;
            Table = table;
        }

        public FilingIndicator(IFilingIndicator filingIndicator) : this(filingIndicator.XBRLFilingIndicator, filingIndicator.IsReported, filingIndicator.IsFiled, filingIndicator.Table)
        {
        }

        public string XBRLFilingIndicator { get; }
        public bool IsReported { get; }
        public bool IsFiled { get; }
        public ITable Table { get; }
    }
}

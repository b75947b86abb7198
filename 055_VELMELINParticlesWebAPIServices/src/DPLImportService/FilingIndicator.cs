/*
 * Filing indicator for a table that received data. It takes the indicator code from the table's FI
 * external code and always marks the table as reported and filed.
 */
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.FilingIndicatorRepository;

namespace VELMELIN.Particles.WebAPI.Services.DplImportService
{
    internal class FilingIndicator: IFilingIndicator
    {
        public FilingIndicator(ITable table)
        {
            XBRLFilingIndicator = table.ExternalCodes["FI"];
            IsReported = true;
            IsFiled = true;
            Table = table;
        }
        public string XBRLFilingIndicator { get; }
        public bool IsReported { get; }
        public bool IsFiled { get; }
        public ITable Table { get; }
    }
}

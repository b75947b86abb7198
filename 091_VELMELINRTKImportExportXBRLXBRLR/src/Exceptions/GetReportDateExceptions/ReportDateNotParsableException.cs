namespace VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Exceptions.GetReportDateExceptions
{
    using System;

    /// <summary>
    /// Exception which is thrown when report date found is not valid.
    /// </summary>
    public sealed class ReportDateNotParsableException : Exception
    {
        internal ReportDateNotParsableException(string value) : base($"Found date {value} is not in parsable format.")
        {

        }
    }
}

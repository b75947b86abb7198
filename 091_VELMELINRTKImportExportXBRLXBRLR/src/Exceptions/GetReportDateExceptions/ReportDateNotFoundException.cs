namespace VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Exceptions.GetReportDateExceptions
{
    using System;
 
    /// <summary>
    /// Exception which is thrown when no instant element has been found.
    /// </summary>
    public sealed class ReportDateNotFoundException : Exception
    {
        internal ReportDateNotFoundException() : base("Unable to find report date.")
        {

        }
    }
}

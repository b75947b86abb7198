namespace VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Exceptions.GetReportCurrencyExceptions
{
    using System;

    /// <summary>
    /// Exception which is thrown when currency could not be determined based on report data.
    /// </summary>
    public sealed class CurrencyNotFoundException : Exception
    {
        internal CurrencyNotFoundException() : base("Unable to find report currency")
        {

        }
    }
}

namespace VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Exceptions.GetEntityIdentiferExceptions
{
    using System;

    /// <summary>
    /// Exception which is thrown when report has no identifier element.
    /// </summary>
    public sealed class ElementNotFoundException : Exception
    {
        internal ElementNotFoundException() : base($"Provided XBRL file does not contain identifier ({XmlNamespaces.Instance}) element.")
        {

        }
    }
}

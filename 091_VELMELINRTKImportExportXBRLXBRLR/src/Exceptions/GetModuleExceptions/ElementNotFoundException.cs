namespace VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Exceptions.GetModuleExceptions
{
    using System;

    /// <summary>
    /// Exception which is thrown when report has no schemaRef element.
    /// </summary>
    public sealed class ElementNotFoundException : Exception
    {
        internal ElementNotFoundException() : base($"Provided XBRL file does not contain schemaRef ({XmlNamespaces.Linkbase}) element.")
        {

        }
    }
}

namespace VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Exceptions.GetEntityIdentiferExceptions
{
    using System;

    /// <summary>
    /// Exception which is thrown when identifier has no attribute scheme.
    /// </summary>
    public sealed class AttributeNotFoundException : Exception
    {
        internal AttributeNotFoundException() : base($"Provided XBRL file does not contain identifier ({XmlNamespaces.Instance}) element with attribute scheme ({XmlNamespaces.Instance}).")
        {

        }
    }
}

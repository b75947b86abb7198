namespace VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Exceptions.GetModuleExceptions
{
    using System;

    /// <summary>
    /// Exception which is thrown when schemaRef element has not href attribute with <see cref="XmlNamespaces.Xlink"/> namespace..
    /// </summary>
    public sealed class AttributeNotFoundException : Exception
    {
        internal AttributeNotFoundException() : base($"Provided XBRL file does not contain schemaRef ({XmlNamespaces.Linkbase}) element with attribute href ({XmlNamespaces.Xlink}).")
        {

        }
    }
}

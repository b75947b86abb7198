/*
 * Namespace URIs that the report commands pass to XmlReader to find XBRL instance, linkbase, xlink
 * and ISO 4217 elements and attributes.
 */
namespace VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility
{
    /// <summary>
    /// XML namespaces used in XBRL reports.
    /// </summary>
    internal static class XmlNamespaces
    {
        public const string Instance = "http://www.xbrl.org/2003/instance";

        public const string Linkbase = "http://www.xbrl.org/2003/linkbase";

        public const string Xlink = "http://www.w3.org/1999/xlink";

        public const string Iso4217 = "http://www.xbrl.org/2003/iso4217";
    }
}

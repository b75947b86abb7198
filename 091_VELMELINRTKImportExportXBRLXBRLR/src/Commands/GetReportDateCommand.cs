namespace VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Commands
{
    using System;
    using System.Xml;
    using VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Exceptions.GetReportDateExceptions;

    /// <summary>
    /// Command which finds report date.
    /// </summary>
    internal sealed class GetReportDateCommand
    {
        private readonly XmlReader _xmlReader;

        public GetReportDateCommand(XmlReader xmlReader)
        {
            _xmlReader = xmlReader;
        }

        /// <summary>
        /// First checks if instant element exists. If not, throws Exception. Then it takes value and checks if it is parsable to <see cref="DateTime"/>.
        /// If true, returns date. If false, throws Exception.
        /// </summary>
        /// <returns></returns>
        public DateTime GetReportDate()
        {
            if (_xmlReader.ReadToFollowing("instant", XmlNamespaces.Instance))
            {
                string value = _xmlReader.ReadElementContentAsString();
                if (DateTime.TryParse(value, out DateTime parsedDate))
                {
                    return parsedDate;
                }

                throw new ReportDateNotParsableException(value);
            }
            else
            {
                throw new ReportDateNotFoundException();
            }
        }
    }
}

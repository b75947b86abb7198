namespace VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Commands
{
    using System;
    using System.Xml;
    using VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Exceptions.GetReportCurrencyExceptions;

    /// <summary>
    /// Command which finds report currency.
    /// </summary>
    public class GetReportCurrencyCommand
    {
        private readonly XmlReader _xmlReader;

        public GetReportCurrencyCommand(XmlReader xmlReader)
        {
            _xmlReader = xmlReader;
        }

        /// <summary>
        /// First checks if measure element exists. If not, throws Exception. Then it takes value from measure element and checks if namespace prefix is iso4217.
        /// If true, returns value after prefix. If false, continues with the next measure element.
        /// </summary>
        /// <returns></returns>
        public string GetReportCurrency()
        {
            if (_xmlReader.ReadToFollowing("measure", XmlNamespaces.Instance))
            {
                string measure = _xmlReader.ReadElementContentAsString();
                string[] splitMeasure = measure.Split(':');
                if (_xmlReader.LookupNamespace(splitMeasure[0]) == XmlNamespaces.Iso4217)
                {
                    return splitMeasure[1];
                }
                else
                {
                    return GetReportCurrency();
                }
            }
            else
            {
                throw new CurrencyNotFoundException();
            }
        }
    }
}

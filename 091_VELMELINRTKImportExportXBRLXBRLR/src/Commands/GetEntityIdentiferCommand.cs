namespace VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Commands
{
    using System.Xml;
    using VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Models;
    using VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Exceptions.GetEntityIdentiferExceptions;

    /// <summary>
    /// Command which finds entity identifier and identifier scheme.
    /// </summary>
    internal sealed class GetEntityIdentiferCommand
    {
        private readonly XmlReader _xmlReader;
        
        public GetEntityIdentiferCommand(XmlReader xmlReader)
        {
            _xmlReader = xmlReader;
        }

        /// <summary>
        /// First checks if identifier element exists. If not, throws Exception. Then it checks if the element has scheme attribute. If not, throws Exception.
        /// Otherwise returns <see cref="EntityIdentifier"/> with identifier value and scheme.
        /// </summary>
        /// <returns></returns>
        public EntityIdentifier GetEntityIdentifier()
        {
            if (_xmlReader.ReadToFollowing("identifier", XmlNamespaces.Instance))
            {
                string identifierScheme = _xmlReader.GetAttribute("scheme");
                if (identifierScheme == null)
                {
                    throw new AttributeNotFoundException();
                }

                string identifier = _xmlReader.ReadElementContentAsString();

                return new EntityIdentifier(identifier, identifierScheme);
            }
            else
            {
                throw new ElementNotFoundException();
            }
        }
    }
}

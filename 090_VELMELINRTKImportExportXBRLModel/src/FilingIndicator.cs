namespace VELMELIN.RTK.ImportExport.XBRL.Model
{
    /// <summary>
    /// One filed template flag: the template is named by its ID and, optionally, its code, and
    /// Filed holds the stored value.
    /// </summary>
    public class FilingIndicator
    {
        /// <summary>
        /// Code of business template where value on filed shall be stored
        /// </summary>
        public string BusinessTemplateCode { get; }

        /// <summary>
        /// Id of business template where value on filed shall be stored
        /// </summary>
        public int BusinessTemplateID { get; }

        /// <summary>
        /// Value which shall be stored in filed (1 if filled 0 otherwise)
        /// </summary>
        public int Filed { get; }

        public FilingIndicator(int businessTemplateID, int filed)
        {
            BusinessTemplateID = businessTemplateID;
            Filed = filed;
        }

        /// <summary>
        /// Overload that also keeps the template code; the shorter constructor leaves
        /// BusinessTemplateCode null.
        /// </summary>
        public FilingIndicator(int businessTemplateID, int filed, string businessTemplateCode)
            :this(businessTemplateID, filed)
        {
            BusinessTemplateCode = businessTemplateCode;
        }
    }
}

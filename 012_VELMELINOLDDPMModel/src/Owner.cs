namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class that implements the Owner DPM concept.
    /// </summary>
    [System.Serializable]
    public class Owner : Concept
    {
        /// <summary>
        /// Property that contains the official name of the Owner.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Property that contains the namespace in the XBRL/XML ecosystem of the Owner.
        /// </summary>
        public string Namespace { get; set; }

        /// <summary>
        /// Property that contains the URI of the addess of the Owner.
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// Property that contains the string used to reference the owner in the XBRL/XML ecosystem.
        /// </summary>
        public string Prefix { get; set; }

        /// <summary>
        /// Property that contains a copyright disclosure text for the Owner.
        /// </summary>
        public string Copyright { get; set; }
    }
}

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class that implements the Reference DPM concept.
    /// </summary>
    [System.Serializable]
    public class Reference : ModelObject
    {
        /// <summary>
        /// Property that contains the URI to a reference document, such as a law, that is binding for the concept that contains it.
        /// </summary>
        public string Document { get; set; }
        /// <summary>
        /// Property that contains the paragraph in the reference document in which.
        /// </summary>
        public string Paragraph { get; set; }
    }
}

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class containing the labels and descriptions of all concepts in the framework. This class is inherited from the ModelObject abstract class.
    /// Labels and descriptions are contained in each concept in a IEnumerable<Label> collection each containing one language string (pursuant to ISO 639-3) and one string containing the actual text of the label.
    /// </summary>
    [System.Serializable]
    public class Label : ModelObject
    {
        /// <summary>
        /// Property that specifies the language of the label.
        /// </summary>
        public string Lang { get; set; }

        /// <summary>
        /// Property that contains the text of the label.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public Label() { }

        /// <summary>
        /// Constructor of the class providing to the constructor the actual label and the language string.
        /// </summary>
        /// <param name="lang">Language string of the label.</param>
        /// <param name="text">Actual label.</param>
        public Label(string lang, string text)
        {
            // Lang is compared exactly with "en" by Concept.Label and Concept.Description, so the
            // language string must match that spelling to be picked first.
            Lang = lang;
            Text = text;
        }
    }
}

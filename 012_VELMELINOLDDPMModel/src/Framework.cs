using System.Collections.Generic;

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class that implements the Framework DPM concept.
    /// </summary>
    [System.Serializable]
    public class Framework : Concept
    {
        /// <summary>
        /// Property containing the reference to the Taxonomy objects related to the framework.
        /// </summary>
        public IEnumerable<Taxonomy> Taxonomies { get; set; }

        /// <summary>
        /// Property containing the string version number of the Framework.
        /// </summary>
        public string VersionCode { get; set; }

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public Framework()
        {
            // Starts with no taxonomies; VersionCode stays null until assigned.
            Taxonomies = new List<Taxonomy>();
        }
    }
}

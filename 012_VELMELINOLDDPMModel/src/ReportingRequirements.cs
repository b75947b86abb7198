using VELMELIN.OLDDPM.Model.Interfaces;
using VELMELIN.OLDDPM.Model.TypedConcepts;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class containing the ReportingRequirements. Inherits from the ModelObject abstract class.
    /// </summary>
    [System.Serializable]
    public class ReportingRequirements : ModelObject
    {
        /// <summary>
        /// Property that contains an enumeration of IEnumerable<Framework> related to the ReportingRequirements. There can be more than one Framework within a ReportingRequirements for example in the NSA ecosystem. 
        /// </summary>
        public IEnumerable<Framework> Frameworks { get; set; }
        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public ReportingRequirements()
        {
            // Starts with no frameworks; more than one framework may be added.
            Frameworks = new List<Framework>();
        }
    }
}

using VELMELIN.OLDDPM.Model.Interfaces;
using System.Collections.Generic;

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class implementing the Hierarchy DPM concept.
    /// </summary>
    [System.Serializable]
    public class Hierarchy : Concept
    {
        /// <summary>
        /// Property that contains a reference to the parent IDomain of the Hierarchy.
        /// </summary>
        public IDomain Domain { get; set; }

        /// <summary>
        /// Property that contains the members of the hierarchy.
        /// </summary>
        public IEnumerable<HierarchyNode> HierarchyNodes { get; set; }
        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public Hierarchy()
        {
            // Starts with no nodes; Domain stays null until assigned.
            HierarchyNodes = new List<HierarchyNode>();
        }
    }
}

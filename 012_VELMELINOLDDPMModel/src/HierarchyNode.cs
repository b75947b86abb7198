using VELMELIN.OLDDPM.Model.Interfaces;
using System.Collections.Generic;

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class that implements the HierarchyNode DPM concept.
    /// </summary>
    [System.Serializable]
    public class HierarchyNode : Concept
    {
        /// <summary>
        /// Property that contains a string indicating the mathematical operator to be used with the Weight.
        /// </summary>
        public string ComparisonOperator { get; set; }
        /// <summary>
        /// Property that contains the weight to be used to consolidate the Metric. Positive values should be used (by convention) for additions and negative values for subtractions.
        /// </summary>
        public double Weight { get; set; }
        /// <summary>
        /// Property that contains the number of levels from the root of the hierarchy at which the concept is located.
        /// </summary>
        public int Level { get; set; }
        /// <summary>
        /// Property containing an integer indicating the order in which the hierarchy node appear above or below the hierarchy node it refers to.
        /// </summary>
        public int Order { get; set; }
        /// <summary>
        /// Property that contains a boolean indicating whether the hierarchy node can be used to report a data point.
        /// </summary>
        public bool isAbstract { get; set; }
        /// <summary>
        /// Property containing a reference to the DomainMember referenced by the Hierarchy Node. If it is null it means the hierarchy node is the root of the hierarchy itself.
        /// </summary>
        public IDomainMember Member { get; set; }
        /// <summary>
        /// Property containing a IEnumerable<HierarchyNode> with references to all HierarchyNodes that are below it.
        /// </summary>
        public IEnumerable<HierarchyNode> ChildHierarchyNodes { get; set; }

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public HierarchyNode()
        {
            // Children start empty; a node with a null Member is treated as the root of the
            // hierarchy.
            ChildHierarchyNodes = new List<HierarchyNode>();
        }
    }
}

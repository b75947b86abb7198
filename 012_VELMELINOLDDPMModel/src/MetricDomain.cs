using VELMELIN.OLDDPM.Model.Interfaces;
using System.Collections.Generic;

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class that implements the MetricDomain concept. It inherits from the Concept abstract class.
    /// </summary>
    [System.Serializable]
    public class MetricDomain : Concept, IGenericExplicitDomain<IMetric>
    {
        /// <summary>
        /// Property that implements an enumeration of hierarchies IEnumerable<Hierarchy> if they exist. Else it is left empty.
        /// </summary>
        public IEnumerable<Hierarchy> Hierarchies { get; set; }

        /// <summary>
        /// Property that implements an IEnumerable over IDomainMember of all Metrics in the Domain.
        /// </summary>
        public IEnumerable<IMetric> Members { get; set; }
        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public MetricDomain()
        {
            // Hierarchies and Members start empty so consumers can enumerate them without null
            // checks.
            Hierarchies = new List<Hierarchy>();
            Members = new List<IMetric>();
        }
    }
}

using VELMELIN.OLDDPM.Model.Interfaces;
using System.Collections.Generic;

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class implementing the ExplicitDomain concept. It inherits its abstract classes and properties from the Concepts class and it implements the Idomain and IGenericExplicitDomain<ExplicitMember>interfaces.
    /// </summary>
    [System.Serializable]
    public class ExplicitDomain : Concept, IGenericExplicitDomain<ExplicitMember>
    {
        /// <summary>
        /// Property that returns a reference to the explicit domain default member. It has to be one of the ExplicitMembers in Members property.
        /// </summary>
        public ExplicitMember DefaultMember { get; set; }

        /// <summary>
        /// Property that implements an enumeration of hierarchies IEnumerable<Hierarchy> if they exist. Else it is left empty.
        /// </summary>
        public IEnumerable<Hierarchy> Hierarchies { get; set; }

        /// <summary>
        /// Property that implements the IDomain interface. 
        /// </summary>
        public IEnumerable<ExplicitMember> Members { get; set; }

        /// <summary>
        /// Constructor of the class.  
        /// </summary>
        public ExplicitDomain()
        { 
            // Hierarchies and Members start empty; DefaultMember stays null until assigned and is
            // expected to be one of Members.
            Hierarchies = new List<Hierarchy>();
            Members = new List<ExplicitMember>();
        }
    }
}

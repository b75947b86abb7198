using VELMELIN.OLDDPM.Model.Interfaces;
using System.Collections.Generic;

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class that implements the SemiOpenCategorisation concept.
    /// </summary>
    [System.Serializable]
    public class SemiOpenCategorisation : Concept, IDimensionalCategorisation
    {
        /// <summary>
        /// Propery containing a reference to the Dimension to which the SemiOpenCategorisation belongs.
        /// </summary>
        public Dimension Dimension { get; }

        /// <summary>
        /// Property containing an IEnumerable<IDomainMember> containing the collection of domain members of the SemiOpenCategorisation (i.e. the QD in the formalisation: OCC(QD)).
        /// </summary>
        public IEnumerable<IDomainMember> Members { get; }

        /// <summary>
        /// Property containing a reference to the Hierarchy to which the SemiOpenCategorization is attached.
        /// </summary>
        public Hierarchy Hierarchy { get; }

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        /// <param name="Dimension">The Dimension of the SemiOpenCategorization.</param>
        /// <param name="Members">List of Members of the SemiOpenCategorization.</param>
        /// <param name="Hierarchy">Hierarchy related to the SemiOpenCategorization.</param>
        public SemiOpenCategorisation(Dimension Dimension, IEnumerable<IDomainMember> Members, Hierarchy Hierarchy)
        {
            // All three values are get-only and fixed at construction.
            this.Dimension = Dimension;
            this.Members = Members;
            this.Hierarchy = Hierarchy;
        }
    }
}

using VELMELIN.OLDDPM.Model.Interfaces;
using System.Collections.Generic;

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class that implements the TypedCategorisation concept.
    /// </summary>
    [System.Serializable]
    public class TypedCategorisation : Concept, IDimensionalCategorisation
    {
        /// <summary>
        /// Propery containing a reference to the Dimension to which the TypedCategorisation belongs.
        /// </summary>
        public Dimension Dimension { get; }

        /// <summary>
        /// Copnstructor of the class.
        /// </summary>
        public TypedCategorisation() { }

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        /// <param name="dimension">The Dimension of the TypedCategorisation.</param>
        public TypedCategorisation(Dimension dimension)
        {
            // Dimension is get-only; the parameterless constructor leaves it null.
            this.Dimension = dimension;
        }

        /// <summary>
        /// Property containing an IEnumerable<IDomainMember> containing the collection of domain members of the TypedCategorisation (i.e. the QD in the formalisation: OCC(QD)).
        /// </summary>
        public IEnumerable<IDomainMember> Members { get => new List<IDomainMember>(); }

    }
}

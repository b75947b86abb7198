using VELMELIN.OLDDPM.Model.Interfaces;
using System.Collections.Generic;

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class implementing the DimensionMember concept.
    /// </summary>
    [System.Serializable]
    public class DimensionMember : Concept, IExplicitDimensionalCategorisation
    {
        /// <summary>
        /// Property returning the reference to the Dimension object to which the DimensionMember belongs.
        /// </summary>
        public Dimension Dimension { get; }
        /// <summary>
        /// Property returning an IEnumerable<IDomainMember> containing the DomainMembers that are a member of the DimensionMember.
        /// </summary>
        public IEnumerable<IDomainMember> Members { get; }
        /// <summary>
        /// Constructor of the class.
        /// </summary>
        /// <param name="Dimension">Dimension object to which the DimensionMember is related.</param>
        /// <param name="Members">IEnumerable<IDomainMember> containing members of the concept.</param>
        public DimensionMember(Dimension Dimension, IEnumerable<IDomainMember> Members)
        {
            // Both values are stored as given and cannot be changed afterwards, since the
            // properties are get-only.
            this.Dimension = Dimension;
            this.Members = Members;
        }
    }
}

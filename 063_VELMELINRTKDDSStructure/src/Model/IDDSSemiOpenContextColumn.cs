using System.Collections.Generic;

namespace VELMELIN.RTK.DDS.Structure.Model
{
    /// <summary>
    /// Defines a semi open dds context column
    /// </summary>
    public interface IDDSSemiOpenContextColumn : IDDSContextColumn
    {
        /// <summary>
        /// Gets the defalt member for the dimension
        /// </summary>
        ConceptCode DefaultMember { get; }
        /// <summary>
        /// Gets the possible members for the dimension
        /// </summary>
        IEnumerable<ConceptCode> PossibleMembers { get; }
    }
}

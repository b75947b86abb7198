using System.Collections.Generic;

namespace VELMELIN.RTK.DDS.Structure.Model
{
    /// <summary>
    /// Defines a DDSEnumerationFact
    /// </summary>
    public interface IDDSEnumerationFactColumn : IDDSFactColumn
    {
        /// <summary>
        /// Gets the IEnumerable of possible members for the enumeration
        /// </summary>
        IEnumerable<ConceptCode> PossibleMembers { get; }
    }
}

using System.Collections.Generic;

namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Base interface with common properties for all the concept entities.
    /// </summary>
    public interface IConceptBase
    {
        /// <summary>
        /// Concept Labels in different languages.
        /// </summary>
        IDictionary<string, string> Label { get; }

        /// <summary>
        /// Label Language is key and the Concept Description in different languages is values.
        /// </summary>
        IDictionary<string, string> Description { get; }

        /// <summary>
        /// Concept External codes.
        /// </summary>
        IDictionary<string, string> ExternalCodes { get; }
    }
}

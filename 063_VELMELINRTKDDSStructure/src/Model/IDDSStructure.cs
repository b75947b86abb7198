using System.Collections.Generic;

namespace VELMELIN.RTK.DDS.Structure.Model
{
    /// <summary>
    /// Defines the the container for a DDS Structure
    /// </summary>
    public interface IDDSStructure
    {
        /// <summary>
        /// Gets the database context table name
        /// </summary>
        string ContextTableName { get; }
        /// <summary>
        /// Gets the table concept code
        /// </summary>
        ConceptCode TableCode { get; }
        /// <summary>
        /// Gets the fact columns encapsulated in the source
        /// <remarks>
        /// The source database could have its fact table split over multiple fact tables in this scenario
        /// it should utilise multiple IDDSStructures
        /// </remarks>
        /// </summary>
        IEnumerable<IDDSFactColumn> FactColumns { get; }
        /// <summary>
        /// Gets the context columns
        /// </summary>
        IEnumerable<IDDSContextColumn> ContextColumns { get; }
        /// <summary>
        /// Gets all the columns
        /// </summary>
        IEnumerable<IDDSColumn> Columns { get; }
    }
}

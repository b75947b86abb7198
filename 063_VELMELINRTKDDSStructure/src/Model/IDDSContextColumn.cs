using VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTK.DDS.Structure.Model
{
    /// <summary>
    /// Defines a context based column
    /// </summary>
    public interface IDDSContextColumn : IDDSColumn
    {
        /// <summary>
        /// Gets the domain code
        /// </summary>
        ConceptCode DomainCode { get; }
        /// <summary>
        /// Gets the dimension code
        /// </summary>
        ConceptCode DimensionCode { get; }
        /// <summary>
        /// Gets the header orientation
        /// </summary>
        /// <remarks>
        /// Expected values are row or column.
        /// </remarks>
        HeaderOrientation Orientation { get; }
    }
}

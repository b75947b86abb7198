using System.Collections.Generic;
using VELMELIN.RTK.DPM.DTO.Codes;

namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating Closed Axis Ordinate details
    /// </summary>
    public interface IOrdinate : IConcept<FraTaxTabAxisCode>, ICellPosition
    {
        /// <summary>
        /// Is this ordinate abstract?
        /// </summary>
        bool IsAbstract { get; }

        /// <summary>
        /// The ordinate row/column code
        /// </summary>
        string RowColumnCode { get; }

        /// <summary>
        /// The ordinate's details of it's explicit dimensional categorisation (or categorisations)
        /// </summary>
        IEnumerable<IExplicitDimensionalCategorisation> DimensionalCategorisations { get; }
    }
}

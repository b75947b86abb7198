using System.Collections.Generic;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.Repository
{

    /// <summary>
    /// A Read-only repository pattern for access Axis entities
    /// </summary>
    public interface IAxisRepository : IRepository<IAxis, FraTaxTabCode>
    {
        /// <summary>
        /// Return all axes of a table
        /// </summary>
        /// <param name="tableCode">The Table Code (PK)</param>
        /// <returns>A collection of axes</returns>
        IReadOnlyCollection<IAxis> GetTableAxes(FraTaxCode tableCode);
    }
}

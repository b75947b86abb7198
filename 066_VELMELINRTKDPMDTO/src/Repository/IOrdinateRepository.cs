using System.Collections.Generic;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.Repository
{
    /// <summary>
    /// Read-only repository pattern for accessing Ordinate entities.
    /// </summary>
    public interface IOrdinateRepository : IRepository<IOrdinate, FraTaxTabAxisCode>
    {
        /// <summary>
        /// Get all the top level ordinates of an axis.
        /// </summary>
        /// <param name="axisCode">The Axis code identifying the Axis to retrieve ordinates for.</param>
        /// <returns>A collection of ordinates, ordered by their sort order.</returns>
        IReadOnlyCollection<IOrdinate> GetRootClosedAxisOrdinates(FraTaxTabCode axisCode);

        /// <summary>
        /// Get all the child ordinates of a parent ordinate.
        /// </summary>
        /// <param name="ordinateCode">The Ordinate code identifying the parent ordinate to retrieve children for.</param>
        /// <param name="rowColumnCode">The Row Column value identifying which attribute of child ordinate to retrieve on the model.</param>
        IReadOnlyCollection<IOrdinate> GetChildOrdinates(FraTaxTabAxisCode ordinateCode, string rowColumnCode);
    }

}

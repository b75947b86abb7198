/*
 * Adds to an axis the sequence of explicit dimensional categorisations it carries.
 */
using System.Collections.Generic;
using VELMELIN.RTK.DPM.DTO.Codes;

namespace VELMELIN.RTK.DPM.DTO.Model
{
    public interface IClosedAxis : IAxis
    {
        IEnumerable<IExplicitDimensionalCategorisation> DimensionalCategorisations { get; }
    }
}

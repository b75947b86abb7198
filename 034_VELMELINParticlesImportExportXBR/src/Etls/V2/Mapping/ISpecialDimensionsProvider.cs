using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions;
using System.Collections.Generic;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V2.Mapping
{
    /// <summary>
    /// Supplies dimensions with no explicit member in any context, so they need separate handling
    /// when addresses are matched.
    /// </summary>
    public interface ISpecialDimensionsProvider
    {
        /// <summary>
        /// Returns all special dimensions that are not assigned to any context as explicit members.
        /// (e.g. by default assigned implicit member for this dimension)
        /// </summary>
        IEnumerable<IExplicitDimension> GetSpecialDimensions();
    }
}

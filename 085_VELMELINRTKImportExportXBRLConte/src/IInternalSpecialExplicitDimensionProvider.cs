using System.Collections.Generic;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2.DatabaseProvider
{
    /// <summary>
    /// Private interface for fetching special explicit dimension information.
    /// </summary>
    internal interface IInternalSpecialExplicitDimensionProvider
    {
        /// <summary>
        /// Gets the special explicit dimensions.
        /// </summary>
        /// <returns>Special explicit dimensions</returns>
        IEnumerable<string> GetSpecialExplicitDimensions();
    }
}

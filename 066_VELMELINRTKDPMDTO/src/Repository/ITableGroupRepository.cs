using System.Collections.Generic;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.Repository
{
    /// <summary>
    /// Read-only repository pattern for accessing Table Group entities
    /// </summary>
    public interface ITableGroupRepository : IRepository<ITableGroup, FraTaxCode>
    {
        /// <summary>
        /// Get all root-level table groups for a given taxonomy
        /// </summary>
        /// <param name="taxonomyCode">Taxonomy code (PK) used to identify the taxonomy to retrieve table groups for.</param>
        /// <returns>A collection of table groups.</returns>
        IReadOnlyCollection<ITableGroup> GetRootTaxonomyTableGroups(FraCode taxonomyCode);

        /// <summary>
        /// Get all root-level table groups for a given module
        /// </summary>
        /// <param name="moduleCode">The module code (PK) used to identify the module to retrieve table groups for.</param>
        /// <returns>A collection of table groups</returns>
        IReadOnlyCollection<ITableGroup> GetRootModuleTableGroups(FraTaxCode moduleCode);

        /// <summary>
        /// Get table groups of a given table group (i.e. parent table groups)
        /// </summary>
        /// <param name="tableGroupCode">The table group code (pk) used to identify the parent table group to retrieve children table groups for.</param>
        /// <returns>A collection of table groups</returns>
        IReadOnlyCollection<ITableGroup> GetChildTableGroups(FraTaxCode tableGroupCode);
    }

}

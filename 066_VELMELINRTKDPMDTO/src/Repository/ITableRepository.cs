using System.Collections.Generic;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.Repository
{
    /// <summary>
    /// Read-only repository pattern for accessing Table entities
    /// </summary>
    public interface ITableRepository : IRepository<ITable, FraTaxCode>
    {

        /// <summary>
        /// Get all the tables belonging to a taxonomy.
        /// </summary>
        /// <param name="taxonomyCode">Taxonomy code (PK) used to identify the taxonomy for which to retrieve tables.</param>
        /// <returns>A collection of tables</returns>
        IReadOnlyCollection<ITable> GetTaxonomyTables(FraCode taxonomyCode);

        /// <summary>
        /// Get all the tables belonging to a module.
        /// </summary>
        /// <param name="moduleCode">The module Code (PK) used to identify the module to retrieve tables for.</param>
        /// <returns>A collection of tables</returns>
        IReadOnlyCollection<ITable> GetModuleTables(FraTaxCode moduleCode);

        /// <summary>
        /// Get all the tables belonging to a table group.
        /// </summary>
        /// <param name="tableGroupCode">The table group code (PK) used to identify the table group to retrieve tables for.</param>
        /// <returns>A collection of tables</returns>
        IReadOnlyCollection<ITable> GetTableGroupTables(FraTaxCode tableGroupCode);

        /// <summary>
        /// Get all the tables belinging to a module that are not members of any table group.
        /// </summary>
        /// <param name="moduleCode">The module code (PK) used to identify the module to retrieve tables for.</param>
        /// <returns>A collection of tables.</returns>
        IReadOnlyCollection<ITable> GetRootModuleTables(FraTaxCode moduleCode);

        /// <summary>
        /// Get all the tables belonging to a taxonomy that are not members of any table grup.
        /// </summary>
        /// <param name="taxonomyCode">The taxonomy code (PK) used to identify the taxonomy to retrieve tables for.</param>
        /// <returns>A collection of tables.</returns>
        IReadOnlyCollection<ITable> GetRootTaxonomyTables(FraCode taxonomyCode);
    }
}

using System.Collections.Generic;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.Repository
{
    /// <summary>
    /// A Read-only repository pattern for accessing Module entities.
    /// </summary>
    public interface IModuleRepository : IRepository<IModule, FraTaxCode>
    {
        /// <summary>
        /// Get all modules belonging to a taxonomy
        /// </summary>
        /// <param name="taxonomyCode">The taxonomy code (PK) used to identify the taxonomy that modules are to be retrieved for.</param>
        IReadOnlyCollection<IModule> GetTaxonomyModules(FraCode taxonomyCode);
    }
}

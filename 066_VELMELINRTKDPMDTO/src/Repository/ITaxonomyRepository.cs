using System.Collections.Generic;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.Repository
{

    /// <summary>
    /// Read-only repository pattern for accessing Taxonomy entities
    /// </summary>
    public interface ITaxonomyRepository : IRepository<ITaxonomy, FraCode>
    {
        /// <summary>
        /// Gets all taxonomies of a framework
        /// </summary>
        /// <param name="frameworkCode">Framework code that uniquely identifies the framework</param>
        /// <returns>A collection of taxonomies</returns>
        IReadOnlyCollection<ITaxonomy> GetFrameworkTaxonomies(Code frameworkCode);
    }
}

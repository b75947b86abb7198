using System.Collections.Generic;
using VELMELIN.RTK.DDS.Structure.Model;

namespace VELMELIN.RTK.DDS.Structure.Fabric
{
    /// <summary>
    /// Defines the fabric for retrieving IDDSStructures
    /// </summary>
    public interface IDDSStructureFabric
    {
        /// <summary>
        /// Gets an IDDSStructure
        /// </summary>
        /// <param name="frameworkOwner">The framework owner code</param>
        /// <param name="frameworkCode">The framework code</param>
        /// <param name="frameworkRelease">The framework release</param>
        /// <param name="taxonomyOwner">The taxonomy owner code</param>
        /// <param name="taxonomyCode">The taxonomy code</param>
        /// <param name="taxonomyVersion">The taxonomy version</param>
        /// <param name="taxonomyRelease">The taxonomy release</param>
        /// <param name="tableOwner">The table owner</param>
        /// <param name="tableCode">The Table code</param>
        /// <param name="release">The table release</param>
        /// <returns>The IDDSStructure</returns>
        IDDSStructure GetIDDSStructureForTable(string frameworkOwner, string frameworkCode, string frameworkRelease, string taxonomyOwner,
            string taxonomyCode, string taxonomyVersion, string taxonomyRelease, string tableOwner, string tableCode, string release);
        /// <summary>
        /// Gets an IEnumerable of IDDSStructures
        /// </summary>
        /// <returns>An IEnunmerable of IDDSStructures</returns>
        IEnumerable<IDDSStructure> GetIDDSStructures();
    }
}

using System.Collections.Generic;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V2.Mapping
{
    /// <summary>
    /// Builds datapoint addresses from the cached mapping data, keyed by context mapping id.
    /// </summary>
    public interface IDatapointBuilder
    {
        /// <summary>
        /// Returns datapoint addresses
        /// for given context identifier (context mapping id)
        /// </summary>
        IReadOnlyDictionary<int, Model.IDatapoint> GetDatapointsForContextId(int contextId);
    }
}

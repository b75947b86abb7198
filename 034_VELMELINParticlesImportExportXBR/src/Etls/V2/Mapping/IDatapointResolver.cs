using VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V2.Mapping.Model;
using System.Numerics;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V2.Mapping
{
    /// <summary>
    /// Resolves datapoint by provided context and metric mapping ids.
    /// </summary>
    public interface IDatapointResolver
    {
        /// <summary>
        /// Resolves datapoint addresses from unique identifier of context and metric (e.g. context mapping id, metric mapping id)
        /// </summary>
        IDatapoint? Resolve(BigInteger metricUid, BigInteger contextUid);
    }
}

using System.Numerics;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2.DatabaseProvider
{
    /// <summary>
    /// Private interface for fetching datapoint information.
    /// </summary>
    internal interface IInternalDatapointProvider
    {
        /// <summary>
        /// Gets a datapoint that corresponds to the given context and metric.
        /// </summary>
        /// <param name="contextUID">Context</param>
        /// <param name="metricUID">Metric</param>
        /// <returns>Datapoint</returns>
        IDatapoint GetDatapoint(BigInteger contextUID, BigInteger metricUID);
    }
}

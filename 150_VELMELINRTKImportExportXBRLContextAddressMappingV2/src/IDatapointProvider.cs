using System.Collections.Generic;
using System.Numerics;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2
{
    /// <summary>
    /// Finds the datapoint of a context and metric (both given by their mapping UIDs) and lists
    /// the dimensions that are treated as special explicit dimensions.
    /// </summary>
    public interface IDatapointProvider
    {
        IDatapoint GetDatapoint(BigInteger contextUID, BigInteger metricID);

        IEnumerable<string> GetSpecialExplicitDimensions();
    }
}

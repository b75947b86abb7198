using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Interface.Model;
using System.Collections.Generic;
using System.Numerics;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Interface
{
    /// <summary>
    /// Addresses (table and column) that hold a metric under a context; both are given by their
    /// context address mapping UIDs.
    /// </summary>
    public interface IAddressProvider
    {
        IEnumerable<IAddress> GetAddresses(BigInteger contextMappingID, BigInteger metricMappingID);
    }
}

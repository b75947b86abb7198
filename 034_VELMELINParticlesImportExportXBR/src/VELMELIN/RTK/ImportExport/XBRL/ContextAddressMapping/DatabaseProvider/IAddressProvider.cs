/*
 * Declares one method that returns the V1 addresses for a context mapping id and a metric mapping
 * id, both given as BigInteger.
 */
using VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V1;
using System.Collections.Generic;
using System.Numerics;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.DatabaseProvider
{
    public interface IAddressProvider
    {
        IEnumerable<IAddress> GetAddresses(BigInteger contextMappingID, BigInteger metricMappingID);
    }
}

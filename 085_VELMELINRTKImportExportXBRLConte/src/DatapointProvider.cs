/*
 * Exposes datapoint lookup and the special explicit dimension codes behind one IDatapointProvider,
 * forwarding each call to an internal provider that is built in the constructor.
 */
using System.Collections.Generic;
using System.Numerics;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2.DatabaseProvider.Providers;
using VELMELIN.DAL.Connector;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2.DatabaseProvider
{
    public class DatapointProvider : IDatapointProvider
    {
        private readonly IInternalSpecialExplicitDimensionProvider _specialExplicitDimensionProvider;
        private readonly IInternalDatapointProvider _datapointProvider;

        public DatapointProvider(IDatabase database)
        {
            // Both helpers read from the database while they are being constructed, so creating
            // this object runs all the table loads and later calls are answered from memory.
            _specialExplicitDimensionProvider = new SpecialExplicitDimensionProvider(database);
            _datapointProvider = new InMemoryProvider(database);
        }

        public IDatapoint GetDatapoint(BigInteger contextUID, BigInteger metricID)
        {
            return _datapointProvider.GetDatapoint(contextUID, metricID);
        }

        public IEnumerable<string> GetSpecialExplicitDimensions()
        {
            return _specialExplicitDimensionProvider.GetSpecialExplicitDimensions();
        }
    }
}

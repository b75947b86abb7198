/*
 * Gets the addresses for a fact by handing the injected provider two UIDs: the context's
 * address-mapping UID and the fact's metric address-mapping UID.
 */
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Interface;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Interface.Model;
using VELMELIN.RTK.ImportExport.XBRL.Model.Context;
using VELMELIN.RTK.ImportExport.XBRL.Model.Facts;

namespace VELMELIN.RTK.ImportExport.XBRL.Etl.Performer.Helper
{
    internal class ImportAddressHelper
    {
        private readonly IAddressProvider _addressProvider;

        public ImportAddressHelper(IAddressProvider addressProvider)
        {
            _addressProvider = addressProvider;
        }

        public IEnumerable<IAddress> GetAddresses(Context context, FactBase fact)
        {
            // ToList runs the provider's sequence right away, so callers get a finished list
            // instead of a deferred query.
            return _addressProvider.GetAddresses(context.ContextAddressMappingUID, fact.MetricAddressMappingUID).ToList();
        }
    }
}

/*
 * Groups addresses under metric keys, one set per key, so an address added twice under the same
 * key is kept once, as Address equality decides. Readers get the sets only as IAddress sequences.
 */
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Interface.Model;
using System;
using System.Collections.Generic;
using System.Linq;




namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Model
{
    [Serializable()]
    public class ContextAddressMapping : IContextAddressMapping
    {
        private Dictionary<string, HashSet<Address>> _mapping;

        public ContextAddressMapping()
        {
            _mapping = new Dictionary<string, HashSet<Address>>();
        }


        /// <summary>
        /// An unknown key throws KeyNotFoundException rather than returning an empty sequence.
        /// </summary>
        public IEnumerable<IAddress> this[string metricXbrl] => _mapping[metricXbrl];

        /// <summary>
        /// Builds a new dictionary on every read, but its values are the live sets.
        /// </summary>
        public IReadOnlyDictionary<string, IEnumerable<IAddress>> Mapping => _mapping.ToDictionary(x => x.Key, x => x.Value as IEnumerable<IAddress>);

        public void AddAddressToMetric(string metricXbrl, Address address)
        {
            // The set for a key is created on its first address.
            if (!_mapping.ContainsKey(metricXbrl))
            {
                _mapping.Add(metricXbrl, new HashSet<Address>());
            }
            _mapping[metricXbrl].Add(address);
        }
    }
}

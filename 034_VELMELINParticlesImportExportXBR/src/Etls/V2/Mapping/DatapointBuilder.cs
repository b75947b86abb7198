/*
 * Builds the datapoints of one context from the in-memory database cache. For each datapoint it
 * collects its addresses (table id and column name), and for each address groups its
 * dimension-member rows into explicit dimension names with their member names. Cached dimension
 * and member codes become QNames through two dictionaries keyed by prefix:localName. These are
 * built lazily from the repositories, so the repositories are read at most once, on the first
 * address that has dimension members.
 */
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V2.Mapping.Model;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2.DatabaseProvider.Providers.InMemoryProviderHelpers;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V2.Mapping
{
    public sealed class DatapointBuilder : IDatapointBuilder
    {
        private readonly IDatabaseCacheHelper _databaseCacheHelper;
        private readonly Lazy<IReadOnlyDictionary<string, QName>> _dimensionMapping;
        private readonly Lazy<IReadOnlyDictionary<string, QName>> _memberMapping;

        public DatapointBuilder(IDatabaseCacheHelper databaseCacheHelper, IDimensionRepository dimensionRepository, IMemberRepository memberRepository)
        {
            _databaseCacheHelper = databaseCacheHelper;
            // Only explicit dimensions are indexed, so a code naming any other kind of dimension
            // is missing from the map.
            _dimensionMapping = new Lazy<IReadOnlyDictionary<string, QName>>(() => GetDtoMapping(dimensionRepository.GetAll().OfType<IExplicitDimension>()));
            _memberMapping = new Lazy<IReadOnlyDictionary<string, QName>>(() => GetDtoMapping(memberRepository.GetAll()));
        }

        private IReadOnlyDictionary<string, QName> GetDtoMapping<T>(IEnumerable<T> dtoObjects) where T : DPM.DTO.Model.Codes.IQNameProvider
        {
            // Grouping before ToDictionary keeps duplicate prefixed names from throwing; the first
            // item's QName wins.
            return dtoObjects.ToLookup(x => $"{x.QName.Prefix}:{x.QName.LocalName}", x => x)
                             .ToDictionary(x => x.Key, x => x.First().QName);
        }

        public IReadOnlyDictionary<int, IDatapoint> GetDatapointsForContextId(int contextId)
        {
            var datapoints = new Dictionary<int, IDatapoint>();
            // Indexing throws KeyNotFoundException when the cache has no datapoints for this
            // context id.
            foreach (var addressId in _databaseCacheHelper.Datapoints[contextId].Keys)
            {
                var datapointID = _databaseCacheHelper.Datapoints[contextId][addressId];
                var datapoint = new Datapoint(datapointID, GetAddresses(datapointID));
                // The result is keyed by the inner key of the cache entry, which
                // InMemoryDatapointResolver looks up with the metric id.
                datapoints.Add(addressId, datapoint);
            }
            return datapoints;
        }

        private IEnumerable<IAddress> GetAddresses(int datapointID)
        {
            var addresses = new HashSet<IAddress>();
            // A datapoint with no Datapoint_Address rows gets an empty address set.
            if (!_databaseCacheHelper.DatapointAddresses.ContainsKey(datapointID))
                return addresses;
            // Each pair's key is an id in the cache's Addresses table and its value is the id used
            // to find that address's dimension-member rows.
            foreach (var addressPair in _databaseCacheHelper.DatapointAddresses[datapointID])
            {
                var address = _databaseCacheHelper.Addresses[addressPair.Key];
                // Model Address has no Equals override, so the set compares by reference and keeps
                // every instance added here.
                addresses.Add(new Address(address.TableId, address.ColumnName, GetDimensions(addressPair.Value)));
            }
            return addresses;
        }

        private IEnumerable<IDimensionMembers> GetDimensions(int datapointAddressID)
        {
            // An address with no dimension-member rows yields an empty sequence rather than null.
            if (_databaseCacheHelper.DatapointAddressDimensionMembers.ContainsKey(datapointAddressID))
            {
                var mapping = GetDimensionMapping(datapointAddressID);
                var dimensionMembers = new List<IDimensionMembers>();
                foreach (var keyValuePair in mapping)
                    dimensionMembers.Add(new DimensionMembers(keyValuePair.Key, keyValuePair.Value));
                return dimensionMembers;
            }
            return Enumerable.Empty<IDimensionMembers>();
        }

        private IReadOnlyDictionary<QName, IEnumerable<QName>> GetDimensionMapping(int datapointAddressID)
        {
            var dimensions = new Dictionary<QName, IEnumerable<QName>>();
            foreach (var dimensionMemberID in _databaseCacheHelper.DatapointAddressDimensionMembers[datapointAddressID])
            {
                var dimensionMember = _databaseCacheHelper.DimensionMembers[dimensionMemberID];
                // Throws if the cached dimension code has no matching explicit dimension in the
                // repository; the same holds for member codes below.
                var dimension = _dimensionMapping.Value[_databaseCacheHelper.Dimensions[dimensionMember.DimensionID]];
                // Rows sharing a dimension append to one list, so rows D with m1 and D with m2
                // give D mapped to m1 and m2; the cast holds because only lists are stored.
                if (dimensions.ContainsKey(dimension))
                    (dimensions[dimension] as List<QName>).Add(_memberMapping.Value[_databaseCacheHelper.Members[dimensionMember.MemberID]]);
                else
                    dimensions.Add(dimension, new List<QName>() { _memberMapping.Value[_databaseCacheHelper.Members[dimensionMember.MemberID]] });
            }

            return dimensions;
        }
    }
}

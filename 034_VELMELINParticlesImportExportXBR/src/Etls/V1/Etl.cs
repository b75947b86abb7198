/*
 * Finds the repository fact columns that a fact in a given context should be written to. The first
 * time a repository collection is seen, every fact column of every repository is indexed by its
 * database column and table name, and the index is cached for that collection. The address
 * provider then supplies candidate addresses from the context and metric mapping UIDs, and only
 * candidates present in the index are returned.
 */
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.Model.Enums;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Repository.Database;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XBRL.Import.Helpers;
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;
using VELMELIN.Particles.ImportExport.XBRL.Model.Facts;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.DatabaseProvider;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V1
{
    public sealed class Etl : EtlBase, IEtl
    {
        private readonly IAddressProvider _addressProvider;
        private readonly IDatabaseNamesHelper _databaseNamesHelper;
        /// <summary>
        /// Keyed by the collection object itself using its own equality, which for ordinary lists
        /// and arrays is reference identity, so a new collection holding the same repositories
        /// builds a new index.
        /// </summary>
        private readonly Dictionary<IEnumerable<IDdsRepository>, IReadOnlyDictionary<IAddress, (IDdsRepository, IDdsFactColumn)>> _ddsMapping = new();

        public Etl(IAddressProvider addressProvider, IDatabaseNamesHelper databaseNamesHelper, IContextSplitter contextSplitter, IContextRowMapper contextRowMapper, IContextEtl contextEtl, IDtoQnameMapper<ICurrencyMember> currencyMemberDtoQnameMapper, IDtoQnameMapper<IMember> memberDtoQnameMapper, ILogger<Etl> logger)
            : base(contextSplitter, contextRowMapper, contextEtl, memberDtoQnameMapper, currencyMemberDtoQnameMapper, logger)
        {
            _addressProvider = addressProvider;
            _databaseNamesHelper = databaseNamesHelper;
        }

        // Public

        public override IEnumerable<(IDdsRepository ddsRepository, IDdsFactColumn factColumn)> GetDdsTargets(IEnumerable<IDdsRepository> repositories, FactBase fact, Context context)
        {
            if (!_ddsMapping.ContainsKey(repositories))
                _ddsMapping.Add(repositories, GetDdsMapping(repositories));

            var possibleAddresses = _addressProvider.GetAddresses(context.ContextAddressMappingUID, fact.MetricAddressMappingUID);
            // Candidates absent from the index are dropped silently; the result is lazy and may be
            // empty.
            var knownAddresses = possibleAddresses.Where(x => _ddsMapping[repositories].ContainsKey(x));
            return knownAddresses.Select(x => _ddsMapping[repositories][x]);
        }

        // Private

        private IReadOnlyDictionary<IAddress, (IDdsRepository repository, IDdsFactColumn factColumn)> GetDdsMapping(IEnumerable<IDdsRepository> repositories)
        {
            var dictionary = new Dictionary<IAddress, (IDdsRepository, IDdsFactColumn)>();

            foreach (var repository in repositories)
            {
                foreach (var factColumn in repository.DdsStructure.FactColumns)
                {
                    var dbColumnTableNames = _databaseNamesHelper.GetDatabaseTableColumn(repository.DdsStructure, factColumn);
                    // Add throws if two fact columns resolve to the same column and table, because
                    // Address compares by both names.
                    dictionary.Add(new Address(dbColumnTableNames.Column, dbColumnTableNames.Table), (repository, factColumn));
                }
            }

            return dictionary;
        }
    }
}

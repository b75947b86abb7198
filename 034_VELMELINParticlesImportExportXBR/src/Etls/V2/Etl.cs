/*
 * V2 ETL that finds target cells through datapoints resolved from the fact's metric mapping UID
 * and the context's mapping UID. Each datapoint address names a database table id and a column
 * name. The table id is matched to a repository by that repository's "DatabaseID" external code,
 * and the column name is matched to a fact column by its database column name. That
 * table-and-column mapping is built once for each repositories collection object and then reused.
 * Addresses are dropped when the context carries a special explicit element whose dimension the
 * address lists without that member.
 */
using System.Diagnostics.CodeAnalysis;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.DDS.Repository.Database;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V2.Mapping;
using VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V2.Mapping.Model;
using VELMELIN.Particles.ImportExport.XBRL.Import.Helpers;
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;
using VELMELIN.Particles.ImportExport.XBRL.Model.Facts;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V2
{
    [SuppressMessage("ReSharper", "PossibleMultipleEnumeration")]
    public sealed class Etl : EtlBase
    {
        #region Fields

        private readonly IDatapointResolver _datapointResolver;
        private readonly IDatabaseNamesHelper _databaseNamesHelper;
        /// <summary>
        /// Cache keyed by the repositories collection object, mapping each database table id to its
        /// repository and to that repository's column-name-to-fact-column lookup.
        /// </summary>
        private readonly Dictionary<IEnumerable<IDdsRepository>, IReadOnlyDictionary<int, (IDdsRepository ddsRepository, IReadOnlyDictionary<string, IDdsFactColumn> ddsFactColumnMapping)>> _ddsMapping;

        #endregion

        #region Constructors

        public Etl(IDatapointResolver datapointResolver, IDatabaseNamesHelper databaseNameHelper, IContextSplitter contextSplitter, IContextRowMapper contextRowMapper, IContextEtl contextEtl, IDtoQnameMapper<IMember> memberDtoQnameMapper, IDtoQnameMapper<ICurrencyMember> currencyMemberDtoQnameMapper, ILogger<Etl> logger) : base(contextSplitter, contextRowMapper, contextEtl, memberDtoQnameMapper, currencyMemberDtoQnameMapper, logger)
        {
            _datapointResolver = datapointResolver;
            _databaseNamesHelper = databaseNameHelper;
            _ddsMapping = new Dictionary<IEnumerable<IDdsRepository>, IReadOnlyDictionary<int, (IDdsRepository ddsRepository, IReadOnlyDictionary<string, IDdsFactColumn> ddsFactColumnMapping)>>();
        }

        #endregion

        #region EtlBase implementation

        public override IEnumerable<(IDdsRepository ddsRepository, IDdsFactColumn factColumn)> GetDdsTargets(IEnumerable<IDdsRepository> repositories, FactBase fact, Context context)
        {
            IDatapoint? datapoint = _datapointResolver.Resolve(fact.MetricAddressMappingUID, context.ContextAddressMappingUID);

            // With no datapoint the fact has no targets, and the base Execute then logs its
            // unmatched warning.
            if (datapoint == null)
                return Enumerable.Empty<(IDdsRepository ddsRepository, IDdsFactColumn factColumn)>();

            IReadOnlyDictionary<int, (IDdsRepository ddsRepository, IReadOnlyDictionary<string, IDdsFactColumn> ddsFactColumnMapping)> ddsMapping = GetDdsMapping(repositories);
            List<(IDdsRepository, IDdsFactColumn)> result = new();
            List<SpecialExplicitContextElement> specialExplicitContextElements = context.Elements.OfType<SpecialExplicitContextElement>().ToList();

            // Addresses whose table id belongs to none of the given repositories are skipped
            // silently.
            foreach (IAddress address in datapoint.Addresses.Where(address => ddsMapping.ContainsKey(address.TableId)))
            {
                if (IsApplicable(specialExplicitContextElements, address))
                {
                    (IDdsRepository ddsRepository, IReadOnlyDictionary<string, IDdsFactColumn> ddsFactColumnMapping) = ddsMapping[address.TableId];
                    // The address's column name must exist in the repository's fact columns, or
                    // this indexer throws.
                    IDdsFactColumn ddsFactColumn = ddsFactColumnMapping[address.ColumnName];
                    result.Add((ddsRepository, ddsFactColumn));
                }
            }

            return result;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Builds the table-id mapping for a repositories collection, caching it for later calls
        /// that pass the same collection object.
        /// </summary>
        private IReadOnlyDictionary<int, (IDdsRepository ddsRepository, IReadOnlyDictionary<string, IDdsFactColumn> ddsFactColumnMapping)> GetDdsMapping(IEnumerable<IDdsRepository> repositories)
        {
            if (!_ddsMapping.ContainsKey(repositories))
            {
                Dictionary<int, (IDdsRepository ddsRepository, IReadOnlyDictionary<string, IDdsFactColumn> ddsFactColumnMapping)> ddsMapping = new();

                foreach (IDdsRepository ddsRepository in repositories)
                {
                    Dictionary<string, IDdsFactColumn> ddsFactColumnDatabaseMapping = new();
                    foreach (IDdsFactColumn ddsFactColumn in ddsRepository.DdsStructure.FactColumns)
                        ddsFactColumnDatabaseMapping.Add(_databaseNamesHelper.GetDatabaseTableColumn(ddsRepository.DdsStructure, ddsFactColumn).Column, ddsFactColumn);

                    // The table id comes from the table's "DatabaseID" external code. Add below
                    // throws if two repositories share an id.
                    int databaseTableId = Convert.ToInt32(ddsRepository.DdsStructure.Table.ExternalCodes["DatabaseID"]);
                    ddsMapping.Add(databaseTableId, (ddsRepository, ddsFactColumnDatabaseMapping));
                }

                _ddsMapping.Add(repositories, ddsMapping);
            }


            return _ddsMapping[repositories];
        }

        /// <summary>
        /// Decides whether an address applies to the context. For example, if the address lists
        /// dimension D with members {m1, m2}, a special element D=m3 rejects it, while D=m1, or a
        /// special element on a dimension the address does not list, leaves it applicable.
        /// </summary>
        private bool IsApplicable(IEnumerable<SpecialExplicitContextElement> specialExplicitContextElements, IAddress address)
        {
            // With no special elements, every address applies.
            if (specialExplicitContextElements.Any())
            {
                // ToDictionary throws if an address lists the same explicit dimension twice.
                Dictionary<QName, IEnumerable<QName>> specialDimensions = address.DimensionMembers.ToDictionary(x => x.ExplicitDimension, x => x.Members);
                foreach (SpecialExplicitContextElement specialExplicitContextElement in specialExplicitContextElements)
                {
                    if (specialDimensions.ContainsKey(specialExplicitContextElement.DimensionQName) && !specialDimensions[specialExplicitContextElement.DimensionQName].Contains(specialExplicitContextElement.MemberQName))
                        return false;
                }
            }

            return true;
        }

        #endregion
    }
}

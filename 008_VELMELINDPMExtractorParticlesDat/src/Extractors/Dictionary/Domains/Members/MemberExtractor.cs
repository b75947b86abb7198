/*
 * Maps rows of mMember into plain members or currency members, and lists member IDs by domain for
 * the parent-based base class. The row query derives the member's prefix from its XBRL code and
 * joins namespaces for both the member and an optional currency prefix. It computes a currency
 * prefix and code only for members of currency domains, a set loaded lazily the first time the
 * query is built. The constructor also publishes its lookup methods on the member resolver, so
 * code holding the resolver reaches this extractor.
 */
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Proxies;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Dictionary.Domains;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;
using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;
using SqlKata.Execution;
using SqlKata.Extensions;
using System.Data;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains.Members
{
    public sealed class MemberExtractor : ParentBasedExtractorBase<int, int, IMember>
    {
        /// <summary>
        /// Domains with this code count as currency domains whether or not a multi-currency
        /// configuration exists.
        /// </summary>
        private const string CURRENCY_DOMAIN_CODE = "CU";
        private readonly IQNameHelper _qNameHelper;
        private readonly IConceptProxyFactory<QName> _conceptProxyFactory;
        /// <summary>
        /// Holds the currency domain IDs that GetQuery writes into its IN lists.
        /// </summary>
        private readonly Lazy<IEnumerable<int>> _currencyDomains;
        private readonly ILogger _logger;
        private readonly IModelExtractor<int, IExplicitDomain> _explicitDomainExtractor;
        private readonly IDataReaderHelper _dataReaderHelper;

        public MemberExtractor(Compiler compiler, IDbConnection dbConnection, ILogger<MemberExtractor> logger, IConceptProxyFactory<QName> conceptProxyFactory, IQNameHelper qnameHelper, IModelExtractor<int, IExplicitDomain> explicitDomainExtractor, IMemberResolver memberResolver, IDataReaderHelper dataReaderHelper) : base(compiler, dbConnection, logger)
        {
            _logger = logger;
            _conceptProxyFactory = conceptProxyFactory;
            _qNameHelper = qnameHelper;

            _currencyDomains = new(() =>
            {
                return GetCurrencyDomains(compiler, dbConnection);
            });

            _explicitDomainExtractor = explicitDomainExtractor;

            // These delegates point at this instance, so the resolver only works once this
            // constructor has run.
            memberResolver.GetMappedObject = GetMappedObject;
            memberResolver.GetMappedChildren = GetMappedChildren;
            _dataReaderHelper = dataReaderHelper;
        }

        public override int GetChildID(IDataReader reader)
        {
            return _dataReaderHelper.GetInt32(reader, "MemberID");
        }

        public override Query GetChildrenIDsQuery()
        {
            return new Query()
                .From("mMember")
                .Select("MemberID");
        }

        public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID)
        {
            return new Dictionary<string, object>
            {
                { "DomainID", parentID },
            };
        }

        public override IMember GetMappedObject(int id, IDataReader dataReader)
        {
            // The member concept is built from the namespace, prefix and code columns selected in
            // GetQuery.
            var memberConcept = _conceptProxyFactory.GetConcept(_qNameHelper.GetQName(dataReader, "MemberNamespace", "MemberPrefix", "MemberCode"), dataReader);

            //domain may not be mapped at this time.
            int domainID = dataReader.GetInt32(dataReader.GetOrdinal("DomainID"));
            // Because the lookup sits in a closure, the explicit domain extractor is called only
            // when the member asks for its domain.
            Func<IExplicitDomain> explicitDomainResolver = () =>
            {
                return _explicitDomainExtractor.GetMappedObject(domainID);
            };

            // A null CurrencyCode means the member is not in a currency domain or its code failed
            // the GLOB test, so a plain member is returned.
            if (dataReader.IsDBNull(dataReader.GetOrdinal("CurrencyCode")))
            {
                return new Member(memberConcept, explicitDomainResolver);
            }

            return new CurrencyMember(_qNameHelper.GetQName(dataReader, "CurrencyNamespace", "CurrencyPrefix", "CurrencyCode"), memberConcept, explicitDomainResolver);
        }

        public override Query GetQuery()
        {
            var query = new Query()
                .From("mMember")
                .Join("mGetNamespacesPrefixes AS MemberPrefixes", "MemberPrefixes.Prefix", "MemberPrefix")
                .LeftJoin("mGetNamespacesPrefixes AS CurrencyPrefixes", j => j.On("CurrencyPrefixes.Prefix", "CurrencyPrefix"))
                .Select("mMember.MemberCode")
                .ForSqlite(q =>
                {
                    // Takes the text before the first colon of the XBRL code, so pfx:X1 gives pfx;
                    // the namespace join matches on this alias.
                    return q.SelectRaw("SUBSTR([mMember].[MemberXBRLCode], 1, INSTR([mMember].[MemberXBRLCode], ':') - 1) AS [MemberPrefix]");
                })
                .Select("MemberPrefixes.Namespace AS MemberNamespace")
                .ForSqlite(q =>
                {
                    // Reading _currencyDomains.Value here runs the currency-domain query on first
                    // use. Members of those domains whose code passes the GLOB test get the
                    // iso4217 prefix; all others get NULL.
                    return q.SelectRaw($"IIF(mMember.DomainID IN ({string.Join(',', _currencyDomains.Value)}) AND mMember.MemberCode GLOB '\\[A-Z\\]\\[A-Z\\]\\[A-Z\\]', 'iso4217', NULL) AS CurrencyPrefix");
                })
                .ForSqlite(q =>
                {
                    // Applies the same test as CurrencyPrefix but returns the member code itself,
                    // so the currency QName pairs the namespace joined for iso4217 with that code.
                    return q.SelectRaw($"IIF(mMember.DomainID IN ({string.Join(',', _currencyDomains.Value)}) AND mMember.MemberCode GLOB '\\[A-Z\\]\\[A-Z\\]\\[A-Z\\]', mMember.MemberCode, NULL) AS CurrencyCode");
                })
                .Select("CurrencyPrefixes.Namespace AS CurrencyNamespace")
                .Select("mMember.DomainID")
                .AddConceptQuery("mMember", "ConceptID");

            return query;
        }

        public override IReadOnlyDictionary<string, object> GetQueryParameters(int id)
        {
            return new Dictionary<string, object>() { { "mMember.MemberID", id } };
        }

        private IEnumerable<int> GetCurrencyDomains(Compiler compiler, IDbConnection dbConnection)
        {
            // Selects the domains of dimensions that vwMultiCurrencyConfiguration names as
            // currency dimensions and that appear in an ordinate categorisation.
            var dimensionDomainIDQuery = new XQuery(dbConnection, compiler)
                .From("mDimension")
                .Join("mOrdinateCategorisation", "mOrdinateCategorisation.DimensionID", "mDimension.DimensionID")
                .Join("vwMultiCurrencyConfiguration", "vwMultiCurrencyConfiguration.CurrencyDimensionID", "mOrdinateCategorisation.DimensionID")
                .Select("mDimension.DomainID");

            // Selects the domains coded CU whose dimensions appear in an ordinate categorisation.
            var currencyDomainIDQuery = new XQuery(dbConnection, compiler)
                .From("mDomain")
                .Join("mDimension", "mDimension.DomainID", "mDomain.DomainID")
                .Join("mOrdinateCategorisation", "mOrdinateCategorisation.DimensionID", "mDimension.DimensionID")
                .Select("mDomain.DomainID")
                .Where("mDomain.DomainCode", CURRENCY_DOMAIN_CODE);

            try
            {
                // Union with false produces a plain UNION, so a domain found by both queries
                // appears only once; Get runs the query immediately.
                return dimensionDomainIDQuery
                .Union(currencyDomainIDQuery, false)
                .Get<int>();
            }
            catch (Exception)
            {
                // Any failure of the combined query, which the message ties to a missing
                // multi-currency view, falls back to the CU-coded domains alone.
                if (_logger.IsEnabled(LogLevel.Warning))
                    _logger.LogWarning("Ignoring multicurrency configuration during currency domains resolution as it does not exists.");

                return currencyDomainIDQuery.Get<int>();
            }
        }
    }
}

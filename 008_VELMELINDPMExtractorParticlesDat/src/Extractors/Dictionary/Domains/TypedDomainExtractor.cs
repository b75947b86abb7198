/*
 * Maps typed domains from mDomain into typed domain objects and can return all of them in one
 * call. The row query derives the domain prefix from its XBRL code, joins the namespace for that
 * prefix, and adds the concept columns that the concept proxy factory reads. The ID query keeps
 * only typed domains that have a concept and pass a metric check on their members.
 */
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers.Converters;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Proxies;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Dictionary.Domains;
using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;
using SqlKata.Extensions;
using System.Data;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains
{
    public sealed class TypedDomainExtractor : ParentBasedExtractorBase<int, int, ITypedDomain>, IAllObjectExtractor<ITypedDomain>
    {
        private readonly IConceptProxyFactory<QName> _conceptProxyFactory;
        private readonly IDataTypeConverter _dataTypeConverter;
        private readonly IQNameHelper _qnameHelper;
        private readonly IDataReaderHelper _dataReaderHelper;

        public TypedDomainExtractor(Compiler compiler, IDbConnection dbConnection, ILogger<TypedDomainExtractor> logger, IConceptProxyFactory<QName> conceptProxyFactory, IDataTypeConverter dataTypeConverter, IQNameHelper qnameHelper, IDataReaderHelper dataReaderHelper) : base(compiler, dbConnection, logger)
        {
            _conceptProxyFactory = conceptProxyFactory;
            _dataTypeConverter = dataTypeConverter;
            _qnameHelper = qnameHelper;
            _dataReaderHelper = dataReaderHelper;
        }

        public override ITypedDomain GetMappedObject(int id, IDataReader dataReader)
        {
            // The data type comes from the DataType column, and the concept from the QName that
            // GetQName builds plus the same reader row.
            return new TypedDomain(_dataTypeConverter.GetDataType(_dataReaderHelper.GetString(dataReader, "DataType")), true, _conceptProxyFactory.GetConcept(GetQName(dataReader), dataReader));
        }

        private QName GetQName(IDataReader dataReader)
        {
            return _qnameHelper.GetQName(dataReader, "DomainNamespace", "DomainPrefix", "DomainCode");
        }

        public override Query GetQuery()
        {
            return new Query()
            .From("mDomain")
            .Join("mGetNamespacesPrefixes", "DomainPrefix", "mGetNamespacesPrefixes.Prefix", "=")
            .Select("DomainCode")
            .Select("DataType")
            .Select("mGetNamespacesPrefixes.Namespace AS DomainNamespace")
            .ForSqlite(query =>
            {
                // Keeps the text before the first colon, so pfx:D1 gives pfx, which the namespace
                // join matches against.
                return query.SelectRaw("SUBSTR([mDomain].[DomainXBRLCode], 1, INSTR([mDomain].[DomainXBRLCode], ':') - 1) AS [DomainPrefix]");
            })
            .AddConceptQuery("mDomain", "ConceptID");
        }

        public override int GetChildID(IDataReader reader)
        {
            return _dataReaderHelper.GetInt32(reader, "DomainID");
        }

        public override Query GetChildrenIDsQuery()
        {
            // After the left joins, a domain is kept if any of its rows has no metric: that is, a
            // domain with no members, or one with at least one member that corresponds to no
            // metric. Distinct collapses the repeated domain rows that several members produce.
            return new Query()
            .From("mDomain")
            .LeftJoin("mMember", "mMember.DomainID", "mDomain.DomainID", "=")
            .LeftJoin("mMetric", "mMetric.CorrespondingMemberID", "mMember.MemberID", "=")
            .Where("mDomain.IsTypedDomain", true)
            .WhereNotNull("mDomain.ConceptID")
            .WhereNull("mMetric.MetricID")
            .Select("mDomain.DomainID")
            .Distinct();
        }

        public IEnumerable<ITypedDomain> GetAllObjects()
        {
            // The -1 parent ID reaches no filter because GetChildrenQueryParameters returns an
            // empty dictionary, so every matching domain is mapped; ToList materialises the
            // sequence.
            return GetMappedChildren(-1).ToList();
        }

        public override IReadOnlyDictionary<string, object> GetQueryParameters(int id)
        {
            return new Dictionary<string, object>()
            {
                {"DomainID", id }
            };
        }

        public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID)
        {
            // Returns an empty dictionary for every parent ID, so child queries cover all typed
            // domains that pass the ID query's filters.
            return new Dictionary<string, object>();
        }
    }
}

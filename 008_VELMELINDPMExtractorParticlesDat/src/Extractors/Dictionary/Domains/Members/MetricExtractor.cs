/*
 * Maps mMetric rows into metrics, wrapping enumeration-typed ones with their hierarchy data, and
 * lists metric IDs per domain. A domain's metrics are found through the member each metric
 * corresponds to, so the child query joins mMember and filters on its DomainID. Mapping one metric
 * calls out to the member, hierarchy, hierarchy node and explicit domain extractors, so those
 * objects are resolved while the metric is being built.
 */
using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers.Converters;
using VELMELIN.DPM.Model.Dictionary.Domains;
using VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;
using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;
using System.Data;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains.Members
{
    public class MetricExtractor : ParentBasedExtractorBase<int, int, IMetric>, IDomainBasedMetricExtractor
    {
        private readonly IDomainBasedHierarchyExtractor _hierarchyExtractor;
        private readonly IParentBasedModelExtractor<int, (int hierarchyID, int memberID), IHierarchyNode> _hierarchyNodeExtractor;
        private readonly IParentBasedModelExtractor<int, int, IMember> _memberExtractor;
        private readonly IModelExtractor<int, IExplicitDomain> _explicitDomainExtractor;
        private readonly IDataTypeConverter _dataTypeConverter;
        private readonly IPeriodTypeConverter _periodTypeConverter;
        private readonly IBalanceTypeConverter _balanceTypeConverter;
        private readonly IDataReaderHelper _dataReaderHelper;

        public MetricExtractor(Compiler compiler, IDbConnection dbConnection, ILogger<MetricExtractor> logger, IParentBasedModelExtractor<int, int, IMember> memberExtractor, IDataTypeConverter dataTypeConverter, IPeriodTypeConverter periodTypeConverter, IBalanceTypeConverter balanceTypeConverter, IDomainBasedHierarchyExtractor hierarchyExtractor, IParentBasedModelExtractor<int, (int hierarchyID, int memberID), IHierarchyNode> hierarchyNodeExtractor, IModelExtractor<int, IExplicitDomain> explicitDomainExtractor, IDataReaderHelper dataReaderHelper) : base(compiler, dbConnection, logger)
        {
            _memberExtractor = memberExtractor;
            _dataTypeConverter = dataTypeConverter;
            _periodTypeConverter = periodTypeConverter;
            _balanceTypeConverter = balanceTypeConverter;
            _hierarchyExtractor = hierarchyExtractor;
            _hierarchyNodeExtractor = hierarchyNodeExtractor;
            _explicitDomainExtractor = explicitDomainExtractor;
            _dataReaderHelper = dataReaderHelper;
        }
        public override int GetChildID(IDataReader reader)
        {
            return _dataReaderHelper.GetInt32(reader, "MetricID");
        }

        public override Query GetChildrenIDsQuery()
        {
            // The left join lets metrics without a corresponding member appear, but the
            // mMember.DomainID filter leaves them out for any real domain ID.
            return new Query()
                .From("mMetric")
                .LeftJoin("mMember", "mMember.MemberID", "mMetric.CorrespondingMemberID")
                .Select("MetricID");
        }

        public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID)
        {
            // Filtering on the joined member's domain ties each metric to the domain of its
            // CorrespondingMemberID.
            return new Dictionary<string, object>()
            {
                {"mMember.DomainID", parentID }
            };
        }

        public override IMetric GetMappedObject(int id, IDataReader dataReader)
        {
            // The FlowType, BalanceType and DataType strings pass through their converters, and
            // the corresponding member is fetched eagerly from the member extractor.
            var metric = new Metric(_periodTypeConverter.GetPeriodType(_dataReaderHelper.GetString(dataReader, "FlowType")), _balanceTypeConverter.GetBalanceType(_dataReaderHelper.GetString(dataReader, "BalanceType")), _dataTypeConverter.GetDataType(_dataReaderHelper.GetString(dataReader, "DataType")), _memberExtractor.GetMappedObject(_dataReaderHelper.GetInt32(dataReader, "CorrespondingMemberID")));

            // Only metrics with data type E read the hierarchy columns; every other type returns
            // the plain metric.
            if (metric.DataType == Commons.DataType.E)
            {
                int hierarchyID = _dataReaderHelper.GetInt32(dataReader, "ReferencedHierarchyID");
                int startingMemberID = _dataReaderHelper.GetInt32(dataReader, "HierarchyStartingMemberID");

                // A starting member ID of -1 maps to a null starting node. Any other ID is looked
                // up as the pair (hierarchy ID, member ID), for example (4, 12). The referenced
                // domain and the IsStartingMemberIncluded flag come from the same row, and the
                // plain metric is passed in as the wrapped base.
                return new EnumerationMetric(_hierarchyExtractor.GetMappedObject(hierarchyID), startingMemberID == -1 ? null : _hierarchyNodeExtractor.GetMappedObject((hierarchyID, startingMemberID)), _explicitDomainExtractor.GetMappedObject(_dataReaderHelper.GetInt32(dataReader, "ReferencedDomainID")), _dataReaderHelper.GetBoolean(dataReader, "IsStartingMemberIncluded"), metric);
            }

            return metric;
        }

        public override Query GetQuery()
        {
            // Selects every column that GetMappedObject reads, including the hierarchy columns
            // that only E-typed metrics use.
            return new Query()
                .From("mMetric")
                .LeftJoin("mMember", "mMember.MemberID", "mMetric.CorrespondingMemberID")
                .Select("MetricID", "CorrespondingMemberID", "FlowType", "BalanceType", "DataType", "ReferencedDomainID", "ReferencedHierarchyID", "HierarchyStartingMemberID", "IsStartingMemberIncluded")
                .Select("mMember.DomainID")
                .As("DomainID");
        }

        public override IReadOnlyDictionary<string, object> GetQueryParameters(int id)
        {
            // Single-object lookups match on MetricID.
            return new Dictionary<string, object>()
            {
                 { "MetricID", id }
            };
        }
    }
}

/*
 * Builds the semi-open categorisation of an open axis from mOpenAxisValueRestriction, keyed by
 * (axisId, hierarchyId). GetQuery left-joins the axis ordinates and their categorisations so that
 * each restriction row also carries a DimensionID. GetQueryParameters narrows the query to the
 * given axis and hierarchy with table-qualified keys. GetMappedObject then combines the hierarchy,
 * an optional starting node, the starting-member flag and the explicit dimension, each resolved
 * through its own injected extractor.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Model.Dictionary.Dimensions;
using VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations;
using VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies;
using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Dimensions.Categorisations
{
    public sealed class SemiOpenCategorisationExtractor
        : ExtractorBase<(int axisId, int hierarchyId), ISemiOpenCategorisation>
    {
        private readonly IDataReaderHelper _dataReaderHelper;
        private readonly IModelExtractor<int, IExplicitDimension> _explicitDimensionExtractor;
        private readonly IModelExtractor<int, IHierarchy> _hierarchyExtractor;
        /// <summary>
        /// Nodes are keyed by (hierarchyId, startNodeMemberId), so each node is looked up within
        /// its own hierarchy.
        /// </summary>
        private readonly IModelExtractor<(int hierarchyId, int startNodeMemberId), IHierarchyNode> _hierarchyNodeExtractor;

        public SemiOpenCategorisationExtractor(Compiler compiler, IDbConnection dbConnection,
            ILogger<SemiOpenCategorisationExtractor> logger,
            IDataReaderHelper dataReaderHelper, IModelExtractor<int, IExplicitDimension> explicitDimensionExtractor,
            IModelExtractor<int, IHierarchy> hierarchyExtractor,
            IModelExtractor<(int hierarchyId, int startNodeMemberId), IHierarchyNode> hierarchyNodeExtractor)
            : base(compiler, dbConnection, logger, null)
        {
            _dataReaderHelper = dataReaderHelper;
            _explicitDimensionExtractor = explicitDimensionExtractor;
            _hierarchyExtractor = hierarchyExtractor;
            _hierarchyNodeExtractor = hierarchyNodeExtractor;
        }

        public override ISemiOpenCategorisation GetMappedObject((int axisId, int hierarchyId) id,
            IDataReader dataReader)
        {
            int hierarchyStartNodeId = _dataReaderHelper.GetInt32(dataReader, "HierarchyStartingMemberID");

            // A HierarchyStartingMemberID of -1 means there is no starting node, so null is
            // passed. Otherwise the node is fetched using the row's HierarchyID; hierarchy 12 with
            // member 40 gives key (12, 40). The hierarchy is taken from the row, not from
            // id.hierarchyId.
            return new SemiOpenCategorisation(
                _hierarchyExtractor.GetMappedObject(_dataReaderHelper.GetInt32(dataReader, "HierarchyID")),
                hierarchyStartNodeId == -1
                    ? null
                    : _hierarchyNodeExtractor.GetMappedObject((_dataReaderHelper.GetInt32(dataReader, "HierarchyID"),
                        _dataReaderHelper.GetInt32(dataReader, "HierarchyStartingMemberID"))),
                _dataReaderHelper.GetBoolean(dataReader, "IsStartingMemberIncluded"),
                _explicitDimensionExtractor.GetMappedObject(
                    _dataReaderHelper.GetInt32(dataReader, "DimensionID")));
        }

        public override Query GetQuery()
        {
            // The left joins keep restriction rows that have no ordinate or categorisation, and
            // for those rows DimensionID is NULL in the result.
            Query query = new Query().From("mOpenAxisValueRestriction")
                .LeftJoin("mAxisOrdinate", "mAxisOrdinate.AxisID", "mOpenAxisValueRestriction.AxisID")
                .LeftJoin("mOrdinateCategorisation", "mOrdinateCategorisation.OrdinateID",
                    "mAxisOrdinate.OrdinateID");
            query.Select("IsStartingMemberIncluded", "HierarchyStartingMemberID", "HierarchyID",
                "mOrdinateCategorisation.DimensionID");
            return query;
        }

        public override IReadOnlyDictionary<string, object> GetQueryParameters(
            (int axisId, int hierarchyId) id)
        {
            // Both keys are table-qualified because the joined tables also have AxisID columns.
            return new Dictionary<string, object>()
            {
                { "mOpenAxisValueRestriction.AxisID", id.axisId },
                { "mOpenAxisValueRestriction.HierarchyID", id.hierarchyId }
            };
        }
    }
}

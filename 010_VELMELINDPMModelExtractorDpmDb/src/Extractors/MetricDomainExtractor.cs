/*
 * Builds MetricDomain objects from the DPM database. Extract reads the domain rows that match the
 * configured metric domain code and fills each domain's shared concept and domain fields. It then
 * attaches the domain's metrics and hierarchies. MapCorrespondingMetrics turns each metric row
 * into a typed metric, choosing the type with GetMetricOfType from the row's data type. For
 * enumeration metrics it links the explicit domain, hierarchy and starting node already held in
 * the model container, so those explicit domains must be extracted into the container before this
 * extractor runs, or the lookups fail with not-found exceptions.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.DPM.Model.Enums;
using VELMELIN.DPM.Model.Interfaces;
using VELMELIN.DPM.Model.TypedConcepts;
using VELMELIN.DPM.Model.Extractor.DpmDb.Exceptions;
using VELMELIN.DPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.DPM.Model.Extractor.DpmDb.Interfaces;
using VELMELIN.DPM.Model.Extractor.DpmDb.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.DPM.Model.Extractor.DpmDb.Extractors
{
    /// <summary>
    /// Metric domain extractor.
    /// </summary>
    public class MetricDomainExtractor : T4UExtractor, IExtractor<MetricDomain>
    {
        /// <summary>
        /// Constructor for Metric domain extractor
        /// </summary>
        public MetricDomainExtractor(IDatabase dbConnection, DataModelContainer modelContainer, IQuerySet queries, ModelDependencies modelDependencies)
            : base(dbConnection, modelContainer, queries, modelDependencies)
        {
        }

        /// <summary>
        /// Extract the metric domain from dpmdb.
        /// </summary>
        public IEnumerable<MetricDomain> Extract()
        {
            // Only domains whose code equals the configured metric domain code are read; if no row
            // matches, an empty list is returned rather than an error.
            var mDomains = _dataReaderHelper.CreateSet<mDomain>(_sqlite.ExecuteReader(_queries.DomainByCodeQuery, _modelDependencies.MetricDomainCode));
            var metricDomains = new List<MetricDomain>();

            foreach (var mDomain in mDomains)
            {
                var metricDomain = new MetricDomain();
                MapConceptBasics(mDomain.ID, mDomain.ConceptID, metricDomain, _modelContainer);
                MapDomainCommon(mDomain, metricDomain, _modelContainer);
                // Members are mapped before hierarchies, and each call reruns the metrics query,
                // so every extracted domain gets its own newly built metric objects.
                metricDomain.Members = MapCorrespondingMetrics(metricDomain);
                metricDomain.Hierarchies = MapHierarchies(metricDomain.dbID, metricDomain);
                
                metricDomains.Add(metricDomain);
                Logger.log.Debug($"Metric domain {metricDomain.Code} extracted");
            }
            return metricDomains;
        }

        private IEnumerable<IMetric> MapCorrespondingMetrics(MetricDomain domain)
        {
            // The metrics query is run without a parameter, so every row it returns becomes a
            // member of the domain being built.
            var mMetrics = _dataReaderHelper.CreateSet<mMetric>(_sqlite.ExecuteReader(_queries.MetricsQuery));
            var metrics = new List<IMetric>();

            foreach (var mMet in mMetrics)
            {
                // Declared dynamic so that enumeration-only members such as startingIncluded,
                // Domain, Hierarchy and hierarchyStartingNode can be set below without a cast;
                // these assignments are bound at run time.
                dynamic metric = GetMetricOfType(mMet.DataType);

                MapConceptBasics(mMet.ID, mMet.ConceptID, metric, _modelContainer);
                metric.Labels = LabelsFor(mMet.Label, mMet.ConceptID);
                metric.Descriptions = DescriptionsFor(null, mMet.ConceptID);
                metric.Code = mMet.MemberCode;

                // A missing flow type or balance type leaves the property null instead of passing
                // null to the converter.
                metric.PeriodType = mMet.FlowType == null ? (PeriodType?)null : _enumConverter.PeriodTypeConverter(mMet.FlowType);
                metric.BalanceType = mMet.BalanceType == null ? (BalanceType?)null : _enumConverter.BalanceTypeConverter(mMet.BalanceType);

                if (metric is EnumerationMetric)
                {
                    metric.startingIncluded = mMet.IsStartingMemberIncluded;
                    
                    // SingleOrDefault throws InvalidOperationException if two explicit domains
                    // share one dbID; a domain that is not found is reported below as
                    // DomainNotFoundException.
                    var domMetric = _modelContainer.Dictionary.ExplicitDomains
                        .SingleOrDefault(dom => dom.dbID == mMet.DomainID);
                    if (domMetric == null)
                    {
                        throw new DomainNotFoundException($"Domain {mMet.DomainCode} (ID={mMet.DomainID}) not found for metric {mMet.MemberCode} (ID={mMet.ID})");
                    }

                    metric.Domain = domMetric;
                    // The hierarchy is optional: with no HierarchyID the metric gets only its
                    // domain, and a starting node is resolved only inside a hierarchy that was
                    // found.
                    if (mMet.HierarchyID.HasValue)
                    {
                        var hierarchy = domMetric.Hierarchies.SingleOrDefault(h => h.dbID == mMet.HierarchyID);
                        if (hierarchy == null)
                        {
                            throw new HierarchyNotFoundInDomainException($"Hierarchy {mMet.HierarchyCode} (ID={mMet.HierarchyID}) not found in domain {mMet.DomainCode} (ID={mMet.DomainID})");
                        }
                        metric.Hierarchy = hierarchy;
                        if (mMet.HierarchyStartingMemberID.HasValue)
                        {
                            // A null result from the node lookup is reported as
                            // HierarchyNodeNotFoundInHierarchyException, which stops the whole
                            // extraction.
                            var hierarchyNode = GetNodeFromHierarchy(hierarchy.HierarchyNodes, mMet.HierarchyStartingMemberID.Value);
                            if (hierarchyNode == null)
                            {
                                throw new HierarchyNodeNotFoundInHierarchyException($"Node (ID={mMet.HierarchyStartingMemberID.Value}) not found in hierarchy {mMet.HierarchyCode} (ID={mMet.HierarchyID})");
                            }
                            metric.hierarchyStartingNode = hierarchyNode;
                        }
                    }
                }
                metrics.Add(metric);
            }
            return metrics;
        }

        private IMetric GetMetricOfType(string type)
        {
            // Matching ignores case through ToLower: "Number (Decimal)" becomes "number (decimal)"
            // and yields a DecimalMetric. Several spellings map to one metric type, a null type
            // throws NullReferenceException, and any unlisted value throws
            // NotImplementedException.
            switch (type.ToLower())
            {
                case "monetary":
                    return new MonetaryMetric();
                case "string":
                    return new StringMetric();
                case "date":
                    return new DateMetric();
                case "integer":
                    return new IntegerMetric();
                case "decimal":
                case "number (decimal)":
                    return new DecimalMetric();
                case "percent":
                case "percentage":
                case "percentage/decimal":
                    return new PercentageMetric();
                case "boolean":
                    return new BooleanMetric();
                case "enumeration/code":
                case "enumeration":
                case "code":
                    return new EnumerationMetric();
                case "true":
                    return new TrueMetric();
                case "uri":
                    return new URIMetric();
                default:
                    throw new NotImplementedException("Not recognized Data Type");
            }
        }
    }
}

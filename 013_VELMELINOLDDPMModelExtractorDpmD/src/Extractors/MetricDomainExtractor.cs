/*
 * Builds metric domain objects from the database: it reads the domain rows for the configured
 * metric domain code, maps each row's concept data, common domain fields and hierarchies, and then
 * attaches its metrics. Metrics come from a query filtered by domain when the version helper
 * reports releases, and from an unfiltered query otherwise. Each metric row becomes a typed metric
 * chosen from its data type text. Enumeration metrics are also linked to a domain, an optional
 * hierarchy and an optional starting node, which is why hierarchies must be mapped before metrics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.DAL.Connector;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Exceptions;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model;
using VELMELIN.OLDDPM.Model.TypedConcepts;
using VELMELIN.OLDDPM.Model.Enums;
using VELMELIN.OLDDPM.Model.Interfaces;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Extractors
{
    public class MetricDomainExtractor : T4UExtractor, IExtractor<MetricDomain>
    {
        /// <summary>
        /// Decides which metrics query is used, per domain, in MapCorrespondingMetrics.
        /// </summary>
        private IDatabaseVersionHelper _databaseVersionHelper;

        public MetricDomainExtractor(IDatabase dbConnection, DataModelContainer modelContainer, IQuerySet queries,
            ModelDependencies modelDependencies, IDatabaseVersionHelper databaseVersionHelper) :
            base(dbConnection, modelContainer, queries, modelDependencies)
        {
            _databaseVersionHelper = databaseVersionHelper;
        }

        /// <summary>
        /// Returns one MetricDomain per row matched by the domain code query, in the order the
        /// reader set yields them.
        /// </summary>
        public IEnumerable<MetricDomain> Extract()
        {
            var domains =
                _dataReaderHelper.CreateSet<mDomain>(
                    _sqlite.ExecuteReader(_queries.DomainByCodeQuery, _modelDependencies.MetricDomainCode));
            var result = new List<MetricDomain>();

            foreach (var dom in domains)
            {
                var metrDomain = new MetricDomain();

                MapConceptBasics(dom.ID, dom.ConceptID, metrDomain, _modelContainer);
                MapDomainCommon(dom, metrDomain, _modelContainer);

                // Hierarchies are assigned before metrics because MapCorrespondingMetrics searches
                // domain.Hierarchies when no explicit domain matches a metric.
                metrDomain.Hierarchies = MapHierarchies(metrDomain.dbID, metrDomain);
                metrDomain.Members = MapCorrespondingMetrics(metrDomain);

                result.Add(metrDomain);

                Logger.log.Debug(string.Format("Metric domain {0} extracted", metrDomain.Code));
            }

            return result;
        }

        private IEnumerable<IMetric> MapCorrespondingMetrics(MetricDomain domain)
        {
            HashSet<mMetric> metrics;

            // With releases, metrics are filtered by this domain's dbID. Without them, the query
            // takes no parameter, so every row it returns is attached to this domain.
            if (_databaseVersionHelper.ContainsReleases(_sqlite, _queries))
                metrics =
                    _dataReaderHelper.CreateSet<mMetric>(
                        _sqlite.ExecuteReader(_queries.ExtendedMetricsQuery, domain.dbID));
            else
                metrics = _dataReaderHelper.CreateSet<mMetric>(_sqlite.ExecuteReader(_queries.MetricsQuery));
            
            var memberBinders = new List<IMetric>();

            foreach (var mMet in metrics)
            {
                // Declared dynamic so that members such as startingIncluded and
                // hierarchyStartingNode are resolved at run time on the concrete metric type.
                dynamic member = GetMetricOfType(mMet.DataType);
                MapConceptBasics(mMet.ID, mMet.ConceptID, member, _modelContainer);                
                member.Labels = LabelsFor(mMet.Label, mMet.ConceptID);
                member.Descriptions = DescriptionsFor(null, mMet.ConceptID);                
                member.Code = mMet.MemberCode;
                member.Release = mMet.Release;
                // A null flow type or balance type leaves the property null instead of being
                // passed to the converter.
                member.PeriodType = mMet.FlowType == null
                    ? (PeriodType?)null
                    : _enumConverter.PeriodTypeConverter(mMet.FlowType);
                member.BalanceType = mMet.BalanceType == null
                    ? (BalanceType?)null
                    : _enumConverter.BalanceTypeConverter(mMet.BalanceType);
                if (member is EnumerationMetric)
                {
                    member.startingIncluded = mMet.IsStartingMemberIncluded;
                    // SingleOrDefault yields null when no explicit domain in the model container
                    // has this DomainID, and it throws if several do.
                    var explicitDomain =
                        _modelContainer.Dictionary.ExplicitDomains.SingleOrDefault(dom => dom.dbID == mMet.DomainID);
                    // Without a matching explicit domain, the metric domain being built becomes
                    // the enumeration's domain.
                    member.Domain = (IDomain)explicitDomain ?? domain;

                    if (mMet.HierarchyID != null)
                    {
                        Hierarchy hierarchy = null;
                        // The hierarchy is searched only in the domain chosen above, so an ID that
                        // belongs to a different domain counts as not found.
                        if (explicitDomain != null)
                            hierarchy =
                                explicitDomain.Hierarchies.SingleOrDefault(h => h.dbID == mMet.HierarchyID);
                        else
                            hierarchy = domain.Hierarchies.SingleOrDefault(h => h.dbID == mMet.HierarchyID);

                        // A missing hierarchy stops the whole extraction, and the message carries
                        // both codes and IDs.
                        if (hierarchy == null)
                        {
                            throw new HierarchyNotFoundInDomainException(
                                string.Format("Hierarchy {0} (ID={1}) not found in domain {2} (ID={3})",
                                    mMet.HierarchyCode, mMet.HierarchyID, mMet.DomainCode, mMet.DomainID));
                        }

                        member.Hierarchy = hierarchy;

                        if (mMet.HierarchyStartingMemberID != null)
                        {
                            // The starting member ID is resolved to a node of the chosen
                            // hierarchy; a null result is raised as an error just below.
                            HierarchyNode hierarchyNode = GetNodeFromHierarchy(hierarchy.HierarchyNodes,
                                mMet.HierarchyStartingMemberID.Value);

                            if (hierarchyNode == null)
                            {
                                throw new HierarchyNodeNotFoundInHierarchyException(
                                    string.Format("Node (ID={0}) not found in hierarchy {1} (ID={2})",
                                        mMet.HierarchyStartingMemberID.Value, mMet.HierarchyCode, mMet.HierarchyID));
                            }

                            member.hierarchyStartingNode = hierarchyNode;
                        }
                    }
                }

                memberBinders.Add(member);
            }

            return memberBinders;
        }

        private IMetric GetMetricOfType(string type)
        {
            // Matching ignores case, so "Monetary" and "MONETARY" both give a MonetaryMetric, and
            // several spellings share one type; for example, "percentage/decimal" and "percent"
            // both give a PercentageMetric.
            type = type.ToLower();
            switch (type)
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
                // Any other data type text ends extraction with NotImplementedException instead of
                // skipping the metric.
                default:
                    throw new NotImplementedException("Not recognized Data Type");
            }
        }
    }
}

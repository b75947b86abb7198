/*
 * Builds the model's domains from two query results read once in the constructor: the domain rows,
 * and the member rows grouped by domain ID. Extract walks the domain rows and skips the metric
 * domain. Each remaining row becomes either an explicit domain, with its members, default member
 * and hierarchies, or a typed domain picked from the row's data type text.
 */
using VELMELIN.DPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.DPM.Model.Extractor.DpmDb.Interfaces;
using VELMELIN.DPM.Model.Extractor.DpmDb.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.DAL.Connector;
using VELMELIN.DPM.Model.Interfaces;
using VELMELIN.DPM.Model.TypedConcepts;

namespace VELMELIN.DPM.Model.Extractor.DpmDb.Extractors
{
    public class DomainExtractor : T4UExtractor, IExtractor<IDomain>
    {
        /// <summary>
        /// Every domain row from the domains query, read once in the constructor and walked by
        /// Extract.
        /// </summary>
        private HashSet<mDomain> domainTable;

        /// <summary>
        /// Member rows grouped into sets keyed by the ID of the domain they belong to.
        /// MapCorrespondingMembers looks them up by that ID.
        /// </summary>
        private Dictionary<int, HashSet<mMember>> membersDict;

        public DomainExtractor(IDatabase dbConnector, DataModelContainer modelContainer, IQuerySet queries,
            ModelDependencies modelDependencies)
            : base(dbConnector, modelContainer, queries, modelDependencies)
        {
            domainTable =
                _dataReaderHelper.CreateSet<mDomain>(_sqlite.ExecuteReader(_queries.DomainsQuery));

            membersDict =
                _dataReaderHelper.CreateDictOfSets<mMember>(_sqlite.ExecuteReader(_queries.MembersQuery));
        }

        public IEnumerable<IDomain> Extract()
        {
            var retList = new List<IDomain>();

            foreach (var item in domainTable)
            {
                // The domain whose code equals the configured metric domain code is left out of
                // the result, whatever its typed flag.
                if (_modelDependencies.MetricDomainCode == item.Code) continue;

                if (!item.IsTypedDomain)
                {
                    var domain = new ExplicitDomain();

                    MapConceptBasics(item.ID, item.ConceptID, domain, _modelContainer);

                    MapDomainCommon(item, domain, _modelContainer);

                    // Members are mapped before the default fallback below because
                    // MapCorrespondingMembers is where a row flagged as default sets
                    // DefaultMember.
                    domain.Members = MapCorrespondingMembers(item.ID, domain);

                    // When no member row is flagged as default, the first member becomes the
                    // default. A domain with no members is left without a default member.
                    if (domain.DefaultMember == null)
                        domain.DefaultMember = domain.Members.FirstOrDefault();

                    domain.Hierarchies = MapHierarchies(item.ID, domain);
                    retList.Add(domain);
                    Logger.log.Debug($"Explicit domain {domain.Code} extracted");
                }
                else
                {
                    // Typed domains get no members or hierarchies. Only the shared concept and
                    // domain fields are mapped onto the instance chosen by data type.
                    var domain = GetDomainOfType(item.DataType);
                    MapConceptBasics(item.ID, item.ConceptID, domain, _modelContainer);

                    MapDomainCommon(item, domain, _modelContainer);
                    retList.Add((IDomain)domain);
                    Logger.log.Debug($"Typed domain {domain.Code} extracted");
                }
            }

            return retList;
        }

        private Concept GetDomainOfType(string type)
        {
            // Matching ignores case, so "Monetary" and "MONETARY" both give a MonetaryDomain. A
            // null data type fails here with NullReferenceException.
            type = type.ToLower();

            switch (type)
            {
                case "monetary":
                {
                    return new MonetaryDomain();
                }
                case "string":
                {
                    return new StringDomain();
                }
                case "date":
                {
                    return new DateDomain();
                }
                case "integer":
                {
                    return new IntegerDomain();
                }
                case "decimal":
                {
                    return new DecimalDomain();
                }
                case "percent":
                // Both spellings give the same percentage domain.
                case "percentage":
                {
                    return new PercentageDomain();
                }
                case "boolean":
                {
                    return new BooleanDomain();
                }
                case "true":
                {
                    return new TrueDomain();
                }
                case "uri":
                {
                    return new URIDomain();
                }

                default:
                    // A data type outside the listed names stops the whole extraction with this
                    // exception.
                    throw new NotImplementedException("Not recognized Data Type");
            }
        }

        /// <summary>
        ///     Maps the corresponding members of the domain
        /// </summary>
        /// <param name="domainID"></param>
        /// <param name="domain"></param>
        /// <returns></returns>
        private IEnumerable<ExplicitMember> MapCorrespondingMembers(int domainID, ExplicitDomain domain)
        {
            // A domain with no member rows gets an empty list and not an error; the caller then
            // leaves its default member unset.
            if (!membersDict.ContainsKey(domainID)) return new List<ExplicitMember>();

            var members = membersDict[domainID];

            var membersChilds = new List<ExplicitMember>();

            foreach (var item in members)
            {
                var explicitMember = new ExplicitMember();

                MapConceptBasics(item.ID, item.ConceptID, explicitMember, _modelContainer);

                explicitMember.Labels = LabelsFor(item.Label, item.ConceptID);
                // Descriptions come only from the concept ID; no row text is passed.
                explicitMember.Descriptions = DescriptionsFor(null, item.ConceptID);
                explicitMember.Code = item.Code;
                // Each member keeps a reference back to the domain that owns it.
                explicitMember.Domain = domain;

                // If several rows are flagged as default, each one overwrites the previous one.
                // The last flagged row in the set's enumeration order ends up as the default.
                if (item.IsDefaultMember)
                    domain.DefaultMember = explicitMember;

                membersChilds.Add(explicitMember);
            }

            return membersChilds;
        }
    }
}

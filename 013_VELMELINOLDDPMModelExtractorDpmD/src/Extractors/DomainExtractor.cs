/*
 * Reads all domain rows once at construction and, when Extract is called, turns each into a model
 * domain. The domain whose code equals the metric domain code is left out. Explicit domains get
 * their members, a default member and their hierarchies. Typed domains get a concrete class chosen
 * from the row's data type. Both kinds go through MapConceptBasics and MapDomainCommon against the
 * shared model container.
 */
using VELMELIN.DAL.Connector;

using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model;
using VELMELIN.OLDDPM.Model.Interfaces;
using VELMELIN.OLDDPM.Model.TypedConcepts;

using System;
using System.Collections.Generic;
using System.Linq;

using Logger = VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers.Logger;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Extractors
{
    public class DomainExtractor : T4UExtractor, IExtractor<IDomain>
    {
        private HashSet<mDomain> domainTable;

        public DomainExtractor(IDatabase dbConnector, DataModelContainer modelContainer, IQuerySet queries, ModelDependencies modelDependencies)
                : base(dbConnector, modelContainer, queries, modelDependencies)
        {
            // The domain query runs only here. Each call to Extract builds new domain objects from
            // this same in-memory set of rows.
            this.domainTable = this._dataReaderHelper.CreateSet<mDomain>(this._sqlite.ExecuteReader(queries.DomainsQuery));
        }
        public IEnumerable<IDomain> Extract()
        {

            List<IDomain> domainsToReturn = new List<IDomain>();
            foreach (mDomain d in domainTable)
            {
                // skip the metric domains - we only have them, because they are necessary for some dpm-xl to identify the member of the metric, as
                // Once we are done with MetricExtractor we should have all metrics.
                if (this._modelDependencies.MetricDomainCode == d.Code)
                    continue;
                if (!d.IsTypedDomain)
                {
                    ExplicitDomain domain = new ExplicitDomain();

                    MapConceptBasics(d.ID, d.ConceptID, domain, this._modelContainer);

                    MapDomainCommon(d, domain, this._modelContainer);

                    // Members are mapped before the default-member fallback below, because that
                    // fallback reads them.
                    domain.Members = MapCorrespondingDomainMembers(d.ID, domain);

                    // If the database gives no default member, the first mapped member is used. A
                    // domain with no members is left without a default member.
                    if (domain.DefaultMember == null)
                        domain.DefaultMember = domain.Members.FirstOrDefault();

                    // adding hierarchies
                    domain.Hierarchies = MapHierarchies(d.ID, domain);

                    domainsToReturn.Add(domain);
                    Logger.log.Debug($"Explicit domain {domain.Code} extracted");
                }
                else
                {
                    // The concrete typed-domain class depends only on the data type text. An
                    // unrecognised type stops the whole extraction with NotImplementedException.
                    Concept domain = GetDomainOfType(d.DataType);

                    MapConceptBasics(d.ID, d.ConceptID, domain, _modelContainer);

                    MapDomainCommon(d, domain, _modelContainer);
                    domainsToReturn.Add((IDomain)domain);
                    Logger.log.Debug($"Typed domain {domain.Code} extracted");
                }
            }
            return domainsToReturn;
        }

        private Concept GetDomainOfType(string type)
        {
            // Matching ignores case, so "Monetary" and "MONETARY" both give a MonetaryDomain. A
            // null data type fails here with NullReferenceException.
            type = type.ToLower();
            switch (type)
            {
                case "monetary":
                    return new MonetaryDomain();
                case "string":
                    return new StringDomain();
                case "date":
                    return new DateDomain();
                case "integer":
                    return new IntegerDomain();
                case "decimal":
                    return new DecimalDomain();
                case "percent":
                // Both spellings give the same percentage domain.
                case "percentage":
                    return new PercentageDomain();
                case "boolean":
                    return new BooleanDomain();
                case "true":
                    return new TrueDomain();
                case "uri":
                    return new URIDomain();
                default:
                    throw new NotImplementedException("Not recognized Data Type");
            }
        }


    }
}

/*
 * Reads frameworks from the database and builds Framework objects, each with its taxonomies
 * attached. Taxonomy rows are loaded once in the constructor, grouped by framework ID, while
 * framework rows are read on each Extract call, which returns the mapped frameworks as a list.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.DPM.Model;
using VELMELIN.DPM.Model.Extractor.DpmDb.Extractors;
using VELMELIN.DPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.DPM.Model.Extractor.DpmDb.Interfaces;
using VELMELIN.DPM.Model.Extractor.DpmDb.Model;
using System;
using System.Collections.Generic;

namespace VELMELIN.DPM.Model.Extractor.DpmDb.Extractors
{
    public class FrameworkTaxExtractor : T4UExtractor, IExtractor<Framework>
    {

        private Dictionary<int, HashSet<mTaxonomy>> _taxonomiesDict;


        public FrameworkTaxExtractor(IDatabase dbConnection, DataModelContainer modelContainer, IQuerySet queries, ModelDependencies modelDependencies) : base(dbConnection, modelContainer, queries, modelDependencies)
        {
            _taxonomiesDict = _dataReaderHelper.CreateDictOfSets<mTaxonomy>(_sqlite.ExecuteReader(queries.TaxonomiesQuery));

        }

        public IEnumerable<Framework> Extract()
        {
            var extractedFrameworks = _dataReaderHelper.CreateSet<mFramework>(_sqlite.ExecuteReader(_queries.FrameworksQuery));

            var mappedFrameworks = new List<Framework>();

            foreach( var mFrwork in extractedFrameworks)
            {

                var framework = new Framework();
                MapConceptBasics(mFrwork.ID, mFrwork.ConceptID, framework, _modelContainer);
                framework.Labels = LabelsFor(mFrwork.Label, mFrwork.ConceptID);
                framework.Descriptions = DescriptionsFor(null, mFrwork.ConceptID);
                framework.Code = mFrwork.Code;

                // A framework without taxonomy rows keeps whatever Taxonomies value a new
                // Framework starts with. The check also keeps MapCorrespondingTaxonomies from
                // hitting a missing key.
                if (_taxonomiesDict.ContainsKey(mFrwork.ID)) framework.Taxonomies = MapCorrespondingTaxonomies(mFrwork.ID);

                mappedFrameworks.Add(framework);

                Logger.log.Debug($"Framework {framework.Code} extracted");

            }


            return mappedFrameworks;
        }

        /// <summary>
        /// Public, but the dictionary indexer throws KeyNotFoundException when frameworkID has no
        /// taxonomy rows, so callers must check first, as Extract does.
        /// </summary>
        public IEnumerable<Taxonomy> MapCorrespondingTaxonomies(int frameworkID)
        { 
            var mappedTaxonomies = new List<Taxonomy>();
            foreach (var mTax in _taxonomiesDict[frameworkID])
            {
                var taxonomy = new Taxonomy();
                MapConceptBasics(mTax.ID, mTax.ConceptID, taxonomy, _modelContainer);
                taxonomy.Labels = LabelsFor(mTax.Label, mTax.ConceptID);
                taxonomy.Descriptions = DescriptionsFor(null, mTax.ConceptID);
                // Publication date, version and technical standard are copied as-is from the row,
                // without conversion.
                taxonomy.PublicationDate = mTax.PublicationDate;
                taxonomy.Version = mTax.Version;
                taxonomy.TechnicalStandard = mTax.TechnicalStandard;
                taxonomy.Code = mTax.Code;

                mappedTaxonomies.Add(taxonomy);
                Logger.log.Debug($"Taxonomy {taxonomy.Code} extracted");

            }
            return mappedTaxonomies;
        }

        
    }
}

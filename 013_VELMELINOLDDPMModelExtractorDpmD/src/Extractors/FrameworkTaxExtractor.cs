/*
 * Reads framework rows and their taxonomies from the database and maps them into Framework
 * objects, each with its Taxonomy list. The constructor loads taxonomy rows grouped by framework
 * ID, using the extended query when the database contains releases. Extract repeats that release
 * check to choose the framework query, maps each framework, and attaches taxonomies through
 * MapCorrespondingTaxonomies. Unlike the table group and module extractors above, it returns its
 * results instead of writing them onto taxonomies.
 */
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model;
using VELMELIN.DAL.Connector;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Extractors
{
    public class FrameworkTaxExtractor : T4UExtractor, IExtractor<Framework>
    {
        #region Fields

        /// <summary>
        /// Taxonomy rows keyed by framework ID, filled once in the constructor.
        /// </summary>
        private Dictionary<int, HashSet<mTaxonomy>> _taxonomiesDict;

        private IDatabaseVersionHelper _databaseVersionHelper;

        #endregion Fields

        #region Constructors

        public FrameworkTaxExtractor(
            IDatabase dbConnection,
            DataModelContainer modelContainer,
            IQuerySet queries,
            ModelDependencies modelDependencies,
            IDatabaseVersionHelper databaseVersionHelper)
            : base(dbConnection, modelContainer, queries, modelDependencies)
        {
            _databaseVersionHelper = databaseVersionHelper;
            
            if (_databaseVersionHelper.ContainsReleases(_sqlite, _queries))
                _taxonomiesDict = _dataReaderHelper.CreateDictOfSets<mTaxonomy>(_sqlite.ExecuteReader(queries.ExtendedTaxonomiesQuery));
            else
                _taxonomiesDict = _dataReaderHelper.CreateDictOfSets<mTaxonomy>(_sqlite.ExecuteReader(queries.TaxonomiesQuery));
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Sets Framework properties from db.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Framework> Extract()
        {
            HashSet<mFramework> mFrameworks = null;
            // Framework rows are read again on every Extract call, unlike the taxonomy rows.
            if(_databaseVersionHelper.ContainsReleases(_sqlite, _queries))
                mFrameworks = _dataReaderHelper.CreateSet<mFramework>(_sqlite.ExecuteReader(_queries.ExtendedFrameworksQuery));
            else
                mFrameworks = _dataReaderHelper.CreateSet<mFramework>(_sqlite.ExecuteReader(_queries.FrameworksQuery));

            List<Framework> frameworks = new List<Framework>();
            foreach (mFramework mF in mFrameworks)
            {
                Framework framework = new Framework();

                MapConceptBasics(mF.ID, mF.ConceptID, framework, _modelContainer);

                framework.Labels = LabelsFor(mF.Label, mF.ConceptID);
                framework.Descriptions = DescriptionsFor(null, mF.ConceptID);
                framework.Code = mF.Code;
                framework.Release = mF.Release;

                // A framework without taxonomy rows keeps Taxonomies unset. The check also guards
                // the dictionary indexer in MapCorrespondingTaxonomies.
                if (_taxonomiesDict.ContainsKey(mF.ID)) framework.Taxonomies = MapCorrespondingTaxonomies(mF.ID);
                frameworks.Add(framework);

                Logger.log.Debug($"Framework {framework.Code} extracted");
            }

            return frameworks;
        }

        /// <summary>
        /// Requires frameworkID to be a key of _taxonomiesDict, or the indexer throws
        /// KeyNotFoundException. Each call builds new Taxonomy objects, so two calls for one ID
        /// give distinct instances.
        /// </summary>
        public IEnumerable<Taxonomy> MapCorrespondingTaxonomies(int frameworkID)
        {
            List<Taxonomy> taxonomies = new List<Taxonomy>();
            foreach (mTaxonomy mTaxonomy in _taxonomiesDict[frameworkID])
            {
                Taxonomy tax = new Taxonomy();

                MapConceptBasics(mTaxonomy.ID, mTaxonomy.ConceptID, tax, _modelContainer);

                tax.Labels = LabelsFor(mTaxonomy.Label, mTaxonomy.ConceptID);
                tax.Descriptions = DescriptionsFor(null, mTaxonomy.ConceptID);
                tax.PublicationDate = mTaxonomy.PublicationDate;
                tax.Version = mTaxonomy.Version;
                tax.TechnicalStandard = mTaxonomy.TechnicalStandard;
                tax.Code = mTaxonomy.Code;
                tax.Release = mTaxonomy.Release;

                taxonomies.Add(tax);
                Logger.log.Debug($"Taxonomy {tax.Code} extracted");
            }

            return taxonomies;
        }

        #endregion Methods
    }
}

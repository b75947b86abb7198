/*
 * Reads dimension rows from the database and turns each into a model Dimension tied to a domain
 * already loaded in the model container's dictionary. The query used depends on whether the
 * version helper reports releases. Typed dimensions get a typed domain, the dimension whose code
 * equals the metric dimension code gets the metric domain, and all others get an explicit domain.
 * A missing typed or explicit domain throws DomainNotFoundException, so domains must be in the
 * container before this runs.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.OLDDPM.Model;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Exceptions;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model;
using VELMELIN.OLDDPM.Model.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Extractors
{
    public class DimensionExtractor : T4UExtractor, IExtractor<Dimension>
    {
        private IDatabaseVersionHelper _databaseVersionHelper;

        public DimensionExtractor(IDatabase dbConnector, DataModelContainer modelContainer, IQuerySet queries, ModelDependencies modelDependencies, IDatabaseVersionHelper databaseVersionHelper) : base(dbConnector, modelContainer, queries, modelDependencies)
        {
            _databaseVersionHelper = databaseVersionHelper;
        }

        public IEnumerable<Dimension> Extract()
        {
            var metricDimensionCode = _modelDependencies.MetricDimensionCode;

            HashSet<mDimension> mDims;
            // Both queries are mapped into the same mDimension set.
            if (_databaseVersionHelper.ContainsReleases(_sqlite, _queries))
                mDims = _dataReaderHelper.CreateSet<mDimension>(_sqlite.ExecuteReader(_queries.ExtendedDimensionsQuery));
            else
                mDims = _dataReaderHelper.CreateSet<mDimension>(_sqlite.ExecuteReader(_queries.DimensionsQuery));
            var dims = new List<Dimension>();

            foreach(var mDim in mDims)
            {
                // Declared dynamic so the shared assignments below work for both TypedDimension
                // and ExplicitDimension; a missing member then fails only at runtime.
                dynamic dim;
                if (mDim.IsTypedDimension)
                {
                    dim = new TypedDimension();
                    // SingleOrDefault returns null when no domain matches, which is checked next,
                    // and throws if two domains share the dbID.
                    dim.Domain = _modelContainer.Dictionary.TypedDomains.SingleOrDefault(dom => dom.dbID == mDim.DomainID);

                    if (dim.Domain == null)
                        throw new DomainNotFoundException($"Domain (ID={ mDim.DomainID }) not found for dimension {mDim.Code} (ID={mDim.ID})");
                }
                else if (metricDimensionCode == mDim.Code)
                {
                    // The typed check runs first, so a typed dimension never gets the metric
                    // domain even if its code matches; the metric domain is not null-checked.
                    dim = new ExplicitDimension();
                    dim.Domain = _modelContainer.Dictionary.MetricDomain;
                }
                else
                {
                    dim = new ExplicitDimension();
                    dim.Domain = _modelContainer.Dictionary.ExplicitDomains.SingleOrDefault(dom => dom.dbID == mDim.DomainID);

                    if (dim.Domain == null)
                        throw new DomainNotFoundException($"Domain (ID={ mDim.DomainID }) not found for dimension {mDim.Code} (ID={mDim.ID})");
                }
                
                MapConceptBasics(mDim.ID, mDim.ConceptID, dim, _modelContainer);

                dim.Code = mDim.Code;
                dim.Labels = LabelsFor(mDim.Label, mDim.ConceptID);
                dim.Descriptions = DescriptionsFor(mDim.Description, mDim.ConceptID);
                dim.Release = mDim.Release;

                dims.Add(dim);

                Logger.log.Debug("Dimension " + dim.Code + " extracted");
            }

            return dims;
        }
    }
}

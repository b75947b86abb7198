/*
 * Reads owner rows through the owners query and turns each into a model Owner with labels and
 * descriptions from its concept. It then links each owner to its parent owner. The links are set
 * in a second pass after every row is converted, so a parent that comes after its child in the
 * results is still found.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Extractors
{
    public class OwnerExtractor : T4UExtractor, IExtractor<OLDDPM.Model.Owner>
    {
        public OwnerExtractor(IDatabase dbConnection, OLDDPM.Model.DataModelContainer modelContainer, IQuerySet queries, ModelDependencies modelDependencies)
            : base(dbConnection, modelContainer, queries, modelDependencies)
        {
        }

        public IEnumerable<OLDDPM.Model.Owner> Extract()
        {
            HashSet<mOwner> data = _dataReaderHelper.CreateSet<mOwner>(_sqlite.ExecuteReader(_queries.OwnersQuery));
            List<OLDDPM.Model.Owner> entityList = new List<OLDDPM.Model.Owner>();
            // Maps each owner that has a parent to the parent's database ID until all owners
            // exist.
            Dictionary<OLDDPM.Model.Owner, int> children = new Dictionary<OLDDPM.Model.Owner, int>();
            OLDDPM.Model.Owner entityObj;

            foreach (var metadata in data)
            {
                entityObj = new OLDDPM.Model.Owner();
                entityObj.dbID = metadata.ID;
                entityObj.Name = metadata.Name;
                entityObj.Namespace = metadata.Namespace;
                entityObj.Location = metadata.Location;
                entityObj.Prefix = metadata.Prefix;
                // Code takes the Prefix value, so both fields hold the same text.
                entityObj.Code = entityObj.Prefix;

                if (metadata.ParentID != null)
                {
                    children.Add(entityObj, metadata.ParentID.Value);
                }
                entityObj.Labels = LabelsFor(metadata.Name, metadata.ConceptID);
                entityObj.Descriptions = DescriptionsFor(null, metadata.ConceptID);
                entityList.Add(entityObj);
                Logger.log.Debug("Owner " + entityObj.Prefix + " extracted");
            }


            foreach (var child in children)
            {
                var result = entityList.Where(x => x.dbID == child.Value);

                // Single throws unless exactly one extracted owner has the parent's ID, so a
                // parent ID with no matching row, or with several, stops the whole extraction.
                child.Key.Owner = result.Single<OLDDPM.Model.Owner>();
            }

            return entityList;
        }


    }
}

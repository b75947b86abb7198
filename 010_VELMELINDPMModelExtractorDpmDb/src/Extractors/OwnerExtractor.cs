/*
 * Reads every owner row and builds Owner objects in two passes. The first pass creates each owner
 * with its name, namespace, location, prefix, labels and descriptions, and records its parent ID.
 * The second pass links each recorded owner to its parent once all owners exist, so a parent row
 * may come after its child.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.DPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.DPM.Model.Extractor.DpmDb.Interfaces;
using VELMELIN.DPM.Model.Extractor.DpmDb.Model;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.DPM.Model.Extractor.DpmDb.Extractors
{
    /// <summary>
    /// Owner extractor.
    /// </summary>
    public class OwnerExtractor : T4UExtractor, IExtractor<Owner>
    {
        /// <summary>
        /// Constructor for owner extractor
        /// </summary>
        public OwnerExtractor(IDatabase dbConnection, DataModelContainer modelContainer, IQuerySet queries, ModelDependencies modelDependencies)
            : base(dbConnection, modelContainer, queries, modelDependencies)
        {
        }

        /// <summary>
        /// Extract all owners from dpmdb.
        /// </summary>
        public IEnumerable<Owner> Extract()
        {
            var mOwners = _dataReaderHelper.CreateSet<mOwner>(_sqlite.ExecuteReader(_queries.OwnersQuery));
            var owners = new List<Owner>();
            var ownerParentIDPairs = new Dictionary<Owner, int>();

            foreach (var mOwner in mOwners)
            {
                // Code is filled from Prefix, so an owner's code and prefix are always equal.
                var owner = new Owner()
                {
                    dbID = mOwner.ID,
                    Name = mOwner.Name,
                    Namespace = mOwner.Namespace,
                    Location = mOwner.Location,
                    Prefix = mOwner.Prefix,
                    Code = mOwner.Prefix,
                };
                
                // Owners with no ParentID are never recorded, so their Owner property is left
                // unset.
                if(mOwner.ParentID != null)
                    ownerParentIDPairs.Add(owner, mOwner.ParentID.Value);

                owner.Labels = LabelsFor(mOwner.Name, mOwner.ConceptID);
                owner.Descriptions = DescriptionsFor(null, mOwner.ConceptID);

                owners.Add(owner);
                Logger.log.Debug($"Owner {owner.Prefix} extracted");
            }

            foreach (var ownerIdPair in ownerParentIDPairs)
            {
                // The parent is looked up by dbID among the owners just read. Single throws
                // InvalidOperationException if no owner or more than one owner has that ID; for
                // example, a parent ID of 7 with no owner row whose ID is 7 throws.
                var ownerParent = owners.Where(owner => owner.dbID == ownerIdPair.Value);
                ownerIdPair.Key.Owner = ownerParent.Single();
            }
            return owners;
        }

    }
}

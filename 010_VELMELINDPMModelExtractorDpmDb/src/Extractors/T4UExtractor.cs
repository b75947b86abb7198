/*
 * Base class for the DPM database extractors. It holds the database connector, the model
 * container, the query set and ModelDependencies, whose preloaded dictionaries keyed by database
 * IDs serve as lookup tables. It also supplies reader, hash and enum helpers. Subclasses use its
 * methods to copy common concept fields, build label and description lists from translations with
 * an English fallback, and turn flat hierarchy node rows into trees. MapHierarchies calls
 * MapConceptBasics first, because the node mapping that follows depends on the owner that call
 * sets.
 */
using VELMELIN.DPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.DPM.Model.Extractor.DpmDb.Interfaces;
using VELMELIN.DPM.Model.Extractor.DpmDb.Model;
using VELMELIN.DPM.Model.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VELMELIN.DPM.Model.Extractor.DpmDb.Exceptions;
using VELMELIN.DAL.Connector;

namespace VELMELIN.DPM.Model.Extractor.DpmDb.Extractors
{
    public abstract class T4UExtractor
    {
        #region Public Properties
        protected DataModelContainer _modelContainer { get; }
        protected ModelDependencies _modelDependencies { get; }
        protected IQuerySet _queries { get; }
        #endregion

        #region Constructor
        /// <summary>
        /// Only stores its arguments. The connector is kept in _sqlite, and subclasses run queries
        /// through it.
        /// </summary>
        public T4UExtractor(IDatabase dbConnector, DataModelContainer modelContainter, IQuerySet queries, ModelDependencies modelDependencies)
        {
            this._sqlite = dbConnector;
            this._modelContainer = modelContainter;
            this._modelDependencies = modelDependencies;
            this._queries = queries;
        }
        #endregion


        #region Protected variables
        protected IDatabase _sqlite;

        protected DataReaderHelper _dataReaderHelper = new DataReaderHelper();

        protected HashCodeHelper _hashHelper = new HashCodeHelper();

        protected EnumConverter _enumConverter = new EnumConverter();
        #endregion        

        #region MapConcept Methods
        protected void MapConceptBasics(int id, int conceptID, Concept concept, DataModelContainer modelContainer)
        {
            // The indexer throws if conceptID is not loaded, and Single throws unless exactly one
            // owner in the dictionary has the concept's OwnerID.
            mConcept data = this._modelDependencies.ConceptsDict[conceptID];

            // The database ID is also stored as a string under the "DB" external code, replacing
            // any earlier value.
            concept.dbID = id; concept.ExternalCodes["DB"] = id.ToString();
            concept.CreationDate = data.CreationDate;
            concept.ModifiedOn = data.ModificationDate;
            concept.ValidFrom = data.FromDate;
            concept.ValidTo = data.ToDate;
            concept.Owner = modelContainer.Dictionary.Owners.Single(o => o.dbID == data.OwnerID);
        }

        /// <summary>
        /// Sets only code, labels and descriptions. The database ID, dates and owner are left for
        /// the caller, for example through MapConceptBasics.
        /// </summary>
        protected void MapDomainCommon(mDomain mDomain, Concept domain, DataModelContainer modelContainer)
        {
            domain.Code = mDomain.Code;
            domain.Labels = LabelsFor(mDomain.Label, mDomain.ConceptID);
            domain.Descriptions = DescriptionsFor(mDomain.Description, mDomain.ConceptID);
        }
        #endregion

        #region Translation Methods
        /// <summary>
        /// Once the concept has any translations, only rows with Role "label" are used and
        /// tableLabel is ignored, so the list may end up empty. Otherwise a non-empty tableLabel
        /// becomes a single "en" label. Example: conceptID 5 with no translations and tableLabel
        /// "Assets" gives [en: Assets].
        /// </summary>
        protected List<Label> LabelsFor(string tableLabel, int? conceptID = null)
        {
            List<Label> returnList = new List<Label>();

            if (conceptID != null && this._modelDependencies.TranslationsDict.ContainsKey(conceptID.Value))
            {
                var translations = this._modelDependencies.TranslationsDict[conceptID.Value];
                foreach (mConceptTranslation translation in translations.Where(t => t.Role == "label"))
                     returnList.Add(new Label(translation.IsoCode, translation.Text));
            }
            else if (!String.IsNullOrEmpty(tableLabel))
                returnList.Add(new Label(isoCode: "en", text: tableLabel));

            return returnList;
        }

        /// <summary>
        /// Same rule as LabelsFor, but it selects rows with Role "description".
        /// </summary>
        protected List<Label> DescriptionsFor(string tableDescription, int? conceptID = null)
        {
            List<Label> returnList = new List<Label>();

            if (conceptID != null && this._modelDependencies.TranslationsDict.ContainsKey(conceptID.Value))
            {
                var translations = this._modelDependencies.TranslationsDict[conceptID.Value];
                foreach (mConceptTranslation translation in translations.Where(t => t.Role == "description"))
                    returnList.Add(new Label(isoCode: translation.IsoCode, text: translation.Text));

            }
            else if (!String.IsNullOrEmpty(tableDescription))
                returnList.Add(new Label(isoCode: "en", text: tableDescription));

            return returnList;
        }
        #endregion


        #region Hierarchy Helper Methods
        /// <summary>
        /// Returns an empty list when the domain has no hierarchies. Otherwise it builds one
        /// Hierarchy per row, and each holds only its root nodes in HierarchyNodes.
        /// </summary>
        protected IEnumerable<Hierarchy> MapHierarchies(int domainID, IDomain domain)
        {
            List<Hierarchy> result = new List<Hierarchy>();

            if (!this._modelDependencies.HierarchyDict.ContainsKey(domainID))
                return result;

            var hierarchies = this._modelDependencies.HierarchyDict[domainID];
            foreach (mHierarchy mHierarchy in hierarchies)
            {
                Hierarchy hierarchy = new Hierarchy();
                MapConceptBasics(mHierarchy.ID, mHierarchy.ConceptID, hierarchy, this._modelContainer);
                hierarchy.Labels = LabelsFor(mHierarchy.Label, mHierarchy.ConceptID);
                hierarchy.Descriptions = DescriptionsFor(mHierarchy.Description, mHierarchy.ConceptID);
                hierarchy.Code = mHierarchy.Code;
                hierarchy.Domain = domain;
                // hierarchy.Owner has already been set by MapConceptBasics above, and it is passed
                // on as the owner for nodes that have no concept of their own.
                hierarchy.HierarchyNodes = MapCorrespondingNodes(mHierarchy.ID, domain, hierarchy.Owner);
                foreach (var node in hierarchy.HierarchyNodes.Where(node => node.Owner == null))
                    node.Owner = hierarchy.Owner;

                result.Add(hierarchy);
            }

            return result;
        }

        /// <summary>
        /// Works in two passes. The first maps every flat row to a node carrying its own member ID
        /// and its parent's member ID. The second links children to parents and collects the nodes
        /// with no parent as roots. A node whose parent ID is set but matches no row in this
        /// hierarchy is neither a root nor a child, so it is left out of the result.
        /// </summary>
        protected IEnumerable<HierarchyNode> MapCorrespondingNodes(int hierarchyID, IDomain domain, Owner owner)
        {
            if (!this._modelDependencies.HierarchyNodesDict.ContainsKey(hierarchyID))
                return new List<HierarchyNode>();
            var mNodes = this._modelDependencies.HierarchyNodesDict[hierarchyID];

            List<NodeWithIDs> nodes = new List<NodeWithIDs>();

            foreach (var mNode in mNodes)
            {
                NodeWithIDs newNode = new NodeWithIDs();

                // A node with a concept gets its basics and owner from the concept data; a node
                // without one uses the hierarchy owner.
                if (mNode.ConceptID.HasValue)
                    MapConceptBasics(mNode.MemberID, mNode.ConceptID.Value, newNode.Node, this._modelContainer);
                else
                    newNode.Node.Owner = owner;

                newNode.Node.dbID = mNode.MemberID;
                newNode.Node.Labels = LabelsFor(mNode.Label, mNode.ConceptID);
                // With a null fallback, descriptions come only from translations.
                newNode.Node.Descriptions = DescriptionsFor(null, mNode.ConceptID);

                // Single throws unless exactly one member of the domain has the node's member ID.
                // For other domain kinds Member is not set here, and the Code line below reads it.
                if (domain is ExplicitDomain)
                    newNode.Node.Member = ((ExplicitDomain)domain).Members.Single(mem => mem.dbID == mNode.MemberID);
                else if (domain is MetricDomain)
                    newNode.Node.Member = (IDomainMember)((MetricDomain)domain).Members.Single(mem => ((Concept)mem).dbID == mNode.MemberID);

                newNode.Node.isAbstract = mNode.IsAbstract;
                newNode.Node.ComparisonOperator = mNode.ComparisonOperator;
                // "+" gives weight 1 and "-" gives -1. Any other non-null operator gives 0, and a
                // null operator leaves Weight at its default.
                if (mNode.UnaryOperator != null)
                {
                    if (mNode.UnaryOperator == "+")
                        newNode.Node.Weight = 1;
                    else if (mNode.UnaryOperator == "-")
                        newNode.Node.Weight = -1;
                    else
                        newNode.Node.Weight = 0;
                }
                newNode.Node.Level = mNode.Level;
                newNode.Node.Order = mNode.Order;

                newNode.Id = mNode.MemberID;
                newNode.parentId = mNode.ParentMemberID;
                newNode.Node.Code = ((Concept)newNode.Node.Member).Code;

                nodes.Add(newNode);
            }

            List<HierarchyNode> treeRoots = new List<HierarchyNode>();
            foreach (var node in nodes)
            {
                // Example: rows A(id 1, parent null), B(id 2, parent 1) and C(id 3, parent 2) give
                // A the children [B] and B the children [C], and return [A].
                node.Node.ChildHierarchyNodes = nodes.Where(n => n.parentId == node.Id).Select(n => n.Node).ToList();
                if (node.parentId == null)
                    treeRoots.Add(node.Node);
            }
            return treeRoots;
        }

        /// <summary>
        /// Depth-first search that returns the first node whose member's dbID equals nodeMemberID,
        /// or null. Each Member is cast to Concept.
        /// </summary>
        protected static HierarchyNode GetNodeFromHierarchy(IEnumerable<HierarchyNode> nodes, int nodeMemberID)
        {
            HierarchyNode returnNode = null;
            foreach (HierarchyNode node in nodes)
            {
                if (((Concept)node.Member).dbID == nodeMemberID)
                    return node;

                if (node.ChildHierarchyNodes.Any())
                    returnNode = GetNodeFromHierarchy(node.ChildHierarchyNodes, nodeMemberID);

                if (returnNode != null)
                    return returnNode;
            }
            return returnNode;
        }

        /// <summary>
        /// Pairs a node with its member ID and parent ID, used only while linking the tree.
        /// </summary>
        private class NodeWithIDs
        {
            public NodeWithIDs()
            {
                this.Node = new HierarchyNode();
            }
            public HierarchyNode Node { get; set; }
            public int Id { get; set; }
            public int? parentId { get; set; }
        }
        #endregion
    }
}

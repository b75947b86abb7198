/*
 * Base class for the extractors that build model objects from rows in the source database. Row
 * lookups come from the shared ModelDependencies, and member rows are loaded once when an
 * extractor is constructed. MapHierarchies calls MapConceptBasics, LabelsFor and DescriptionsFor
 * for each hierarchy. It then calls MapCorrespondingNodes, which fetches each node's member
 * through MapCorrespondingMember and links the flat node rows into trees. GetNodeFromHierarchy
 * searches such a tree by member ID.
 */
using System;
using VELMELIN.OLDDPM.Model;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Exceptions;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using VELMELIN.DAL.Connector;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model;
using VELMELIN.OLDDPM.Model.Interfaces;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Extractors
{
    public abstract class T4UExtractor
    {
        protected DataModelContainer _modelContainer { get; }
        protected ModelDependencies _modelDependencies { get; }
        protected IDatabase _sqlite;
        protected IQuerySet _queries { get;  }

        /// <summary>
        /// Member rows grouped into sets, looked up by domain ID in MapCorrespondingDomainMembers
        /// and searched across all sets in MapCorrespondingMember.
        /// </summary>
        protected Dictionary<int, HashSet<mMember>> membersDict;

        protected DataReaderHelper _dataReaderHelper = new DataReaderHelper();

        protected HashCodeHelper hashCodeHelper = new HashCodeHelper();
        protected EnumConverter _enumConverter = new EnumConverter();

        /// <summary>
        /// Pairs a node with its own member ID and its parent's member ID, so rows can be linked
        /// into a tree once every node exists.
        /// </summary>
        private class NodeWithIDs
        {
            public NodeWithIDs()
            {
                Node = new HierarchyNode();
            }
            public HierarchyNode Node { get; set; }
            public Int32 Id { get; set; }
            public Int32? parentId { get; set; }
        }

        /// <summary>
        /// Runs the members query at construction, so building any derived extractor reads from the
        /// database.
        /// </summary>
        public T4UExtractor(IDatabase dbConnector, DataModelContainer modelContainter, IQuerySet queries, ModelDependencies modelDependencies)
        {
            _sqlite = dbConnector;
            _modelContainer = modelContainter;
            _modelDependencies = modelDependencies;
            _queries = queries;

            membersDict = _dataReaderHelper.CreateDictOfSets<mMember>(_sqlite.ExecuteReader(queries.MembersQuery));

        }

        /// <summary>
        /// Sets dbID and the "DB" external code from id, and dates and owner from the concept row.
        /// For example, id 42 gives ExternalCodes["DB"] = "42". Throws if conceptID is missing from
        /// ConceptsDict.
        /// </summary>
        protected void MapConceptBasics(int id, int conceptID, Concept concept, DataModelContainer modelContainer)
        {
            var conceptRow = _modelDependencies.ConceptsDict[conceptID];
            concept.dbID = id;
            concept.ExternalCodes["DB"] = id.ToString();
            concept.CreationDate = conceptRow.CreationDate;
            concept.ModifiedOn = conceptRow.ModificationDate;
            concept.ValidFrom = conceptRow.FromDate;
            concept.ValidTo = conceptRow.ToDate;

            // Single throws unless exactly one owner has the row's OwnerID.
            concept.Owner = modelContainer.Dictionary.Owners.Single(o => o.dbID == conceptRow.OwnerID);
            return;
        }

        /// <summary>
        /// Sets only code, labels and descriptions; MapConceptBasics must be called separately for
        /// dates and owner.
        /// </summary>
        protected void MapDomainCommon(mDomain mDomain, Concept domain, DataModelContainer modelContainer)
        {
            domain.Code = mDomain.Code;
            domain.Labels = LabelsFor(mDomain.Label, mDomain.ConceptID);
            domain.Descriptions = DescriptionsFor(mDomain.Description, mDomain.ConceptID);
        }

        /// <summary>
        /// Translations take precedence over tableLabel. If the concept has any translation entry
        /// but none with role "label", the result is empty and tableLabel is ignored. The English
        /// fallback is used only when there is no concept ID or no translation entry for it.
        /// </summary>
        protected List<Label> LabelsFor(string tableLabel, int? conceptID = null)
        {

            List<Label> ret = new List<Label>();
            if (conceptID.HasValue && _modelDependencies.TranslationsDict.ContainsKey(conceptID.Value))
            {
                var translations = _modelDependencies.TranslationsDict[conceptID.Value];
                foreach(var translation in translations.Where(t => t.Role == "label"))
                {
                    ret.Add(new Label(translation.IsoCode, translation.Text));
                }
            }
            else if (!String.IsNullOrEmpty(tableLabel))
            {
                ret.Add(new Label("en", tableLabel));
            }

            return ret;
        }

        /// <summary>
        /// Same rule as LabelsFor, using role "description". Callers passing null get descriptions
        /// only from translations.
        /// </summary>
        protected List<Label> DescriptionsFor(string tableDescription, int? conceptID = null)
        {
            List<Label> ret = new List<Label>();

            if (conceptID.HasValue && _modelDependencies.TranslationsDict.ContainsKey(conceptID.Value))
            {
                var translations = _modelDependencies.TranslationsDict[conceptID.Value];
                foreach (var translation in translations.Where(t => t.Role == "description"))
                {
                    ret.Add(new Label(translation.IsoCode, translation.Text));
                }
            }
            else if (!String.IsNullOrEmpty(tableDescription))
            {
                ret.Add(new Label("en", tableDescription));
            }

            return ret;
        }

        /// <summary>
        /// Returns an empty list when the domain has no hierarchy rows.
        /// </summary>
        protected IEnumerable<Hierarchy> MapHierarchies(int domainID, IDomain domain)
        {
            List<Hierarchy> hierarchies = new List<Hierarchy>();
            if (!_modelDependencies.HierarchyDict.ContainsKey(domainID)) return hierarchies;
            var mHierarchies = _modelDependencies.HierarchyDict[domainID];
            foreach (var mHier in mHierarchies)
            {
                var hier = new Hierarchy();



                MapConceptBasics(mHier.ID, mHier.ConceptID, hier, _modelContainer);
                hier.Labels = LabelsFor(mHier.Label, mHier.ConceptID);
                hier.Descriptions = DescriptionsFor(mHier.Description, mHier.ConceptID);
                hier.Code = mHier.Code;
                hier.Release = mHier.Release;
                hier.Domain = domain;
                // Relies on MapConceptBasics above having set hier.Owner, which becomes the owner
                // of nodes that have no concept.
                hier.HierarchyNodes = MapCorrespondingNodes(mHier.ID, domain, hier.Owner);
                // HierarchyNodes holds only root nodes, so only roots with a null owner are given
                // the hierarchy's owner here.
                foreach (var hierNode in hier.HierarchyNodes.Where(node => node.Owner == null))
                {
                    hierNode.Owner = hier.Owner;
                }
                hierarchies.Add(hier);
            }
            return hierarchies;
        }

        /// <summary>
        /// Each member is linked to the domain only when it is an ExplicitDomain. If several rows
        /// are flagged as default, the last one processed becomes DefaultMember.
        /// </summary>
        protected IEnumerable<ExplicitMember> MapCorrespondingDomainMembers(int domainID, IDomain domain)
        {
            // A domain with no member rows gets an empty list.
            if (!membersDict.ContainsKey(domainID)) return new List<ExplicitMember>();
            var mMembers = membersDict[domainID];
            List<ExplicitMember> ret = new List<ExplicitMember>();
            foreach(var dMem in mMembers)
            {

                var mem = new ExplicitMember();
                MapConceptBasics(dMem.ID, dMem.ConceptID, mem, _modelContainer);
                mem.Labels = LabelsFor(dMem.Label, dMem.ConceptID);
                mem.Descriptions = DescriptionsFor(null, dMem.ConceptID);
                mem.Code = dMem.Code;
                
                var edm = domain as ExplicitDomain;
                if(edm != null)
                {
                    mem.Domain = edm;
                    if (dMem.IsDefaultMember)
                        edm.DefaultMember = mem;
                }

                ret.Add(mem);
            }
            return ret;
        }

        /// <summary>
        /// Searches every domain's members. Single throws if memberId matches no row or more than
        /// one. Each call creates a new ExplicitMember, and a default-flagged row resets the
        /// domain's DefaultMember to that new instance.
        /// </summary>
        protected ExplicitMember MapCorrespondingMember(int memberId, IDomain domain)
        {
            var dMem = membersDict.SelectMany(x => x.Value).Single(x => x.ID == memberId);
            var mem = new ExplicitMember();
            MapConceptBasics(dMem.ID, dMem.ConceptID, mem, _modelContainer);
            mem.Labels = LabelsFor(dMem.Label, dMem.ConceptID);
            mem.Descriptions = DescriptionsFor(null, dMem.ConceptID);
            mem.Code = dMem.Code;

            var edm = domain as ExplicitDomain;
            if (edm != null)
            {
                mem.Domain = edm;
                if (dMem.IsDefaultMember)
                    edm.DefaultMember = mem;
            }
            return mem;
        }

        /// <summary>
        /// Works in two passes. First it builds every node from its row; then it attaches children
        /// whose parentId equals a node's member ID. Only nodes without a parent are returned. A
        /// node whose parent ID matches no row in this hierarchy is reachable from no returned
        /// root.
        /// </summary>
        protected IEnumerable<HierarchyNode> MapCorrespondingNodes(int hierarchyID, IDomain domain, Owner owner)
        {
            if (!_modelDependencies.HierarchyNodesDict.ContainsKey(hierarchyID))
                return new List<HierarchyNode>();
            var mHierNodes = _modelDependencies.HierarchyNodesDict[hierarchyID];
            var nodesWithIds = new List<NodeWithIDs>();
            foreach (mHierarchyNode mHierNode in mHierNodes)
            {
                NodeWithIDs node = new NodeWithIDs();

                // Nodes with a concept take their owner from the concept row; the others take the
                // owner passed in.
                if (mHierNode.ConceptID.HasValue)
                    MapConceptBasics(mHierNode.MemberID, mHierNode.ConceptID.Value, node.Node, _modelContainer);
                else
                    node.Node.Owner = owner;
                node.Node.dbID = mHierNode.MemberID;
                node.Node.Labels = LabelsFor(mHierNode.Label, mHierNode.ConceptID);
                node.Node.Descriptions = DescriptionsFor(null, mHierNode.ConceptID);
                node.Node.Member = MapCorrespondingMember(mHierNode.MemberID, domain);
                node.Node.isAbstract = mHierNode.IsAbstract;
                node.Node.ComparisonOperator = mHierNode.ComparisonOperator;

                // "+" gives weight 1, "-" gives -1, and any other non-null operator gives 0. A
                // null operator leaves Weight unset.
                if(mHierNode.UnaryOperator != null)
                {
                    if (mHierNode.UnaryOperator == "+")
                        node.Node.Weight = 1;
                    else if (mHierNode.UnaryOperator == "-")
                        node.Node.Weight = -1;
                    else
                        node.Node.Weight = 0;
                }

                node.Node.Level = mHierNode.Level;
                node.Node.Order = mHierNode.Order;
                node.Id = mHierNode.MemberID;
                node.parentId = mHierNode.ParentMemberID;
                // The cast requires the member to be a Concept; the node's code is the member's
                // code.
                node.Node.Code = ((Concept)node.Node.Member).Code;
                node.Node.Release = mHierNode.Release;
                nodesWithIds.Add(node);
            }
            var retList = new List<HierarchyNode>();
            foreach (var node in nodesWithIds)
            {

                // Children keep the row order of the source set, not their Order value.
                node.Node.ChildHierarchyNodes = nodesWithIds
                                                .Where(n => n.parentId == node.Id)
                                                .Select(n => n.Node)
                                                .ToList();
                if (!node.parentId.HasValue)
                    retList.Add(node.Node);
            }

            return retList;
        }

        /// <summary>
        /// Depth-first, pre-order search by the member's dbID. It returns the first match, or null
        /// if no node matches. Every member must be a Concept for the cast.
        /// </summary>
        protected static HierarchyNode GetNodeFromHierarchy(IEnumerable<HierarchyNode> nodes, int nodeMemberID)
        {
            HierarchyNode res = null;
            foreach (var node in nodes)
            {
                if (((Concept)node.Member).dbID == nodeMemberID) return node;
                if (node.ChildHierarchyNodes.Any()) res = GetNodeFromHierarchy(node.ChildHierarchyNodes, nodeMemberID);
                if (res != null) return res;
            }
            return res;
        }
    }
}

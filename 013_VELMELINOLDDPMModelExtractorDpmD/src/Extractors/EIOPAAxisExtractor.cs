/*
 * Builds the axes of each table reachable from the model container's frameworks and taxonomies.
 * The axes, ordinates, categorisations and shaded positions it needs are all read into memory when
 * the object is constructed. Extract creates a semi-open, open or closed axis for each database
 * axis and stores the list on the table instead of returning it. MapAxisCommon and
 * MapCorrespondingOrdinates then either build an ordinate tree or, for an open or semi-open axis
 * with one ordinate, let that ordinate define the axis. CategorisationsFor links ordinates to
 * dimensions, members, hierarchies and metrics that must already be in the container, and it
 * throws when one is missing. Shaded ordinates are recorded in the shared model dependencies as
 * they are met.
 */
using VELMELIN.DAL.Connector;

using VELMELIN.OLDDPM.Model;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Exceptions;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model;
using VELMELIN.OLDDPM.Model.Interfaces;

using log4net;
using log4net.Core;

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;

using Logger = VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers.Logger;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Extractors
{
    /// <summary>
    /// Extractor of Axes from OLDDPM database.
    /// </summary>
    public class EIOPAAxisExtractor : T4UExtractor, IExtractor<Axis>
    {
        /// <summary>
        /// Auxiliary class keeping an ordinate together with its ID and parent ID.
        /// </summary>
        private class OrdinateWithID
        {
            /// <summary>
            /// Database ID of the ordinate row, matched against other rows' ParentID when the
            /// ordinate tree is built.
            /// </summary>
            public int ID;
            public Ordinate Ordinate;
            /// <summary>
            /// Null marks a top-level ordinate, which becomes one of the closed axis's root
            /// ordinates.
            /// </summary>
            public int? ParentID;
            /// <summary>
            /// Default constructor
            /// </summary>
            public OrdinateWithID()
            {
                Ordinate = new Ordinate();
            }
        }

        /// <summary>
        /// Hash dictionary of ordinates
        /// </summary>
        private Dictionary<int, HashSet<mAxisOrdinate>> ordinateDict;
        /// <summary>
        /// Hash dictionary of categorisations
        /// </summary>
        private Dictionary<int, HashSet<mOrdinateCategorisation>> categorisationsDict;

        /// <summary>
        /// Hash dictionary of axes.
        /// </summary>
        private Dictionary<int, HashSet<mAxis>> axesDict;
        /// <summary>
        /// Source used for metric categorisation.
        /// </summary>
        public enum MetricSource
        {
            HD = 0,
            MD = 1
        }

        /// <summary>
        /// A set that keeps ordinates that should be shaded. 
        /// </summary>
        private SortedSet<int> shadedIDs = new SortedSet<int>();
        /// <summary>
        /// Auxiliary variable to determine the source for the metric categorisation.
        /// </summary>
        private MetricSource categorisationSource;

        private IDatabaseVersionHelper _databaseVersionHelper;

        public EIOPAAxisExtractor(IDatabase dbConnector, DataModelContainer modelContainer, IQuerySet queries, MetricSource categorisationSource, ModelDependencies modelDependencies, IAxesQueryHelper axesQueryHelper, IDatabaseVersionHelper databaseVersionHelper)
            : base(dbConnector, modelContainer, queries, modelDependencies)
        {
            this.categorisationSource = categorisationSource;
            this._databaseVersionHelper = databaseVersionHelper;
            // Ordinates are later looked up by axis ID. Axes are looked up by the combined
            // taxonomy and table key built in Extract.
            ordinateDict = _dataReaderHelper.CreateDictOfSets<mAxisOrdinate>(_sqlite.ExecuteReader(queries.OrdinatesQuery));
            axesDict = _dataReaderHelper.CreateDictOfSets<mAxis>(_sqlite.ExecuteReader(axesQueryHelper.GetAxesQuery()));
            // Which categorisation query runs depends on whether the database contains releases.
            // Either result is looked up per ordinate ID in CategorisationsFor.
            if (_databaseVersionHelper.ContainsReleases(dbConnector, queries))
                categorisationsDict = _dataReaderHelper.CreateDictOfSets<mOrdinateCategorisation>(_sqlite.ExecuteReader(queries.ExtendedCategorisationsQuery));
            else
                categorisationsDict = _dataReaderHelper.CreateDictOfSets<mOrdinateCategorisation>(_sqlite.ExecuteReader(queries.CategorisationsQuery));
            // Shaded positions are read through dbConnector, and the first column of each row is
            // taken as an ordinate ID.
            IDataReader reader = dbConnector.ExecuteReader(queries.ShadedPositionsQuery);
            while (reader.Read())
                this.shadedIDs.Add(reader.GetInt32(0));
        }

        public IEnumerable<Axis> Extract()
        {
            List<Table> finishedTables = new List<Table>();

            foreach (Framework framework in _modelContainer.ReportingRequirements.Frameworks)
            {
                foreach (Taxonomy taxonomy in framework.Taxonomies)
                {
                    foreach (Table table in taxonomy.Tables)
                    {
                        // A table reached through several taxonomies gets its axes built once,
                        // using the key of the first taxonomy in which it appears. List.Contains
                        // compares tables with Equals.
                        if (finishedTables.Contains(table))
                        {
                            Logger.log.Debug($"Axis extraction for table {table.Code} omitted - alredy done");
                            continue;
                        }
                        // Axes are grouped by taxonomy and table together. A table with no entry
                        // under this key makes the indexer throw KeyNotFoundException.
                        int key = hashCodeHelper.GetHashCode(taxonomy.dbID, table.dbID);

                        HashSet<mAxis> setOfAxesInTable = axesDict[key];

                        List<Axis> axesForTable = new List<Axis>();

                        foreach (mAxis mAxis in setOfAxesInTable)
                        {
                            Axis axis;
                            // Semi-open is tested before open, so a row flagged as both becomes a
                            // semi-open axis.
                            if (mAxis.IsSemiOpenAxis)
                            {
                                axis = new SemiOpenAxis();
                                MapConceptBasics(mAxis.ID, mAxis.ConceptID, axis, _modelContainer);
                                // MapSemiOpenAxis calls MapAxisCommon itself once the domain,
                                // hierarchy and node are resolved, so this branch does not call
                                // it.
                                MapSemiOpenAxis(mAxis, (SemiOpenAxis)axis);
                            }
                            else if (mAxis.IsOpenAxis)
                            {
                                axis = new OpenAxis();
                                MapConceptBasics(mAxis.ID, mAxis.ConceptID, axis, _modelContainer);
                                MapAxisCommon(mAxis, axis);
                            }
                            else
                            {
                                axis = new ClosedAxis();
                                MapConceptBasics(mAxis.ID, mAxis.ConceptID, axis, _modelContainer);
                                MapAxisCommon(mAxis, axis);
                            }
                            axesForTable.Add(axis);
                        }
                        // This assignment replaces the table's components and is how the extracted
                        // axes reach the model.
                        table.TableComponents = axesForTable;
                        finishedTables.Add(table);
                        Logger.log.Debug($"Table {table.Code} axes extracted");
                    }
                }
            }
            // Callers get null; the axes are available only through each table's TableComponents.
            return null;
        }


        /// <summary>
        /// Creates a list of pairs of Code+ID of the foreign keys to be assigned to the axis.
        /// </summary>
        /// <param name="keyType">A string containing the definition of the key (or keys).</param>
        /// <param name="targetAxis">Axis to be assigned with the key/s.</param>
        private void AssignKeys(string keyType, Axis targetAxis)
        {
            // The key text may hold several segments separated by '|', each handled on its own.
            string[] keys = keyType.Split(new char[] { '|' });

            foreach (string key in keys)
            {
                List<string> pks;
                switch (key)
                {
                    // An empty segment counts as a natural key, just like the explicit marker.
                    // Marker segments continue past the ForeignKeys assignment.
                    case "*natural key*":
                    case "":
                        targetAxis.IsNaturalKey = true;
                        continue;
                    case "*artificial key*":
                        targetAxis.IsArtificialKey = true;
                        continue;
                    default:
                        pks = new List<string>();
                        // The pattern takes uppercase letters followed by eight parts, each a dot
                        // or a run of digits. For example, "AB.1.2.3.4" matches whole: after AB
                        // come the eight parts ., 1, ., 2, ., 3, ., 4. Each match adds its full
                        // text, since a Match's Captures holds the match itself.
                        Regex regex = new Regex(@"[A-Z]+(\.|[0-9]+){8}");
                        MatchCollection matches = regex.Matches(key);
                        foreach (Match match in matches)
                        {
                            foreach (Capture capture in match.Captures)
                                pks.Add(capture.Value);
                        }
                        break;
                }
                targetAxis.ForeignKeys = pks.ToArray();
            }
        }

        /// <summary>
        /// Returns a list of categorisations for a given ordinate.
        /// </summary>
        /// <param name="ordinateID">ordinate ID to search for.</param>
        /// <param name="axis">axis reference for the categorisations.</param>
        /// <returns>List of categorisations for a given ordinate.</returns>
        /// <exception cref="DimensionNotFoundException"></exception>
        /// <exception cref="MemberNotFoundInDomainException"></exception>
        private IEnumerable<IDimensionalCategorisation> CategorisationsFor(int ordinateID, Axis axis)
        {
            // An ordinate without categorisations gets an empty list rather than an error.
            if (!categorisationsDict.ContainsKey(ordinateID))
                return new List<IDimensionalCategorisation>();

            List<IDimensionalCategorisation> cats = new List<IDimensionalCategorisation>();
            foreach (mOrdinateCategorisation mCat in categorisationsDict[ordinateID])
            {
                // The kind of categorisation depends on the axis class: typed for open, member or
                // metric for closed, and semi-open for semi-open.
                if (axis is OpenAxis)
                {
                    // SingleOrDefault throws InvalidOperationException when two dimensions share
                    // the ID, and a missing one raises DimensionNotFoundException.
                    Dimension dimension = _modelContainer.Dictionary.Dimensions.SingleOrDefault(d => d.dbID == mCat.DimensionID);
                    if (dimension == null)
                        throw new DimensionNotFoundException($"Dimension (ID={mCat.DimensionID}) not found for open axis (ID={axis.dbID})");
                    cats.Add(new TypedCategorisation(dimension));
                }
                else if (axis is ClosedAxis)
                {
                    // A categorisation in the metric domain points to an existing metric instead
                    // of a dimension member. Member ID, owner prefix and release must all agree,
                    // so a metric with the same ID but another owner or release is not taken.
                    if (_modelDependencies.MetricDomainCode == mCat.DomainCode)
                    {
                        // since we have already gathered all met into the dictionary and linked them to the metric domain
                        // we just need to assing a pointer to that metric.
                        IMetric metric = this._modelContainer.Dictionary.MetricDomain.Members.SingleOrDefault(met => ((Concept)met).dbID == mCat.MemberID && ((Concept)met).Owner.Prefix == mCat.OwnerPrefix && met.Release == mCat.Release);
                        if (metric is null)
                            throw new MemberNotFoundInDomainException($"Metric {mCat.MemberCode} (MemberID={mCat.MemberID}) not found");
                        cats.Add(new MetricCategorisation(metric));
                        continue;
                    }
                    Dimension dimension = _modelContainer.Dictionary.Dimensions.SingleOrDefault(d => d.dbID == mCat.DimensionID);
                    if (dimension == null)
                        throw new DimensionNotFoundException($"Dimension (ID={mCat.DimensionID}) not found for open axis (ID={axis.dbID})");
                    // The cast requires the dimension's domain to be explicit, and the named
                    // member must already be among that domain's Members.
                    ExplicitDomain domain = (ExplicitDomain)dimension.Domain;

                    List<IDomainMember> members = new List<IDomainMember>();

                    ExplicitMember definedMember = domain.Members.SingleOrDefault(mem => mem.dbID == mCat.MemberID);
                    if (definedMember == null)
                        throw new MemberNotFoundInDomainException($"Member {mCat.MemberCode} (ID={mCat.MemberID}) not found in domain {domain.Code} (ID={domain.dbID})");
                    members.Add(definedMember);

                    cats.Add(new DimensionMember(dimension, members));
                }
                else if (axis is SemiOpenAxis)
                {
                    Dimension dimension = _modelContainer.Dictionary.Dimensions.SingleOrDefault(d => d.dbID == mCat.DimensionID);
                    if (dimension == null)
                        throw new DimensionNotFoundException($"Dimension (ID={mCat.DimensionID}) not found for open axis (ID={axis.dbID})");
                    ExplicitDomain domain = (ExplicitDomain)dimension.Domain;

                    List<IDomainMember> members = new List<IDomainMember>();
                    // The member list holds the axis's starting member when one is set and stays
                    // empty otherwise. The hierarchy is read from the axis, so it must be set
                    // before ordinates are mapped.
                    if (((SemiOpenAxis)axis).Member != null)
                        members = new List<IDomainMember>() { ((SemiOpenAxis)axis).Member };

                    Hierarchy hierarchy = ((SemiOpenAxis)axis).Hierarchy;
                    cats.Add(new SemiOpenCategorisation(dimension, members, hierarchy));
                }
            }
            return cats;
        }

        /// <summary>
        /// Maps shared properties of an Axis from mAxis entity.
        /// </summary>
        /// <param name="mAxis">Axis to map.</param>
        /// <param name="axis">Destination Axis (logical).</param>
        private void MapAxisCommon(mAxis mAxis, Axis axis)
        {
            axis.AxisType = _enumConverter.AxisTypeConverter(mAxis.Orientation);
            axis.Order = mAxis.Order.Value;
            // The code joins orientation and order, so orientation X with order 2 gives X2. Order
            // must have a value, or .Value throws InvalidOperationException.
            axis.Code = mAxis.Orientation + axis.Order.ToString();
            // OptionalKey is added only when present, so its absence from OtherProperties means
            // the row had none.
            if (mAxis.OptionalKey.HasValue)
                axis.OtherProperties.Add("OptionalKey", mAxis.OptionalKey.Value);

            // Ordinates are mapped after the code is set, because a single-ordinate open or
            // semi-open axis then replaces that code with the ordinate's code.
            MapCorrespondingOrdinates(mAxis.ID, axis);
        }

        /// <summary>
        /// Maps ordinates of a given axis.
        /// </summary>
        /// <param name="axisID">ID of the axis to dig deeper.</param>
        /// <param name="axis">Axis where the ordinates should be placed.</param>
        private void MapCorrespondingOrdinates(int axisID, Axis axis)
        {
            // An axis ID with no ordinate entry throws KeyNotFoundException here.
            HashSet<mAxisOrdinate> mOrdinates = ordinateDict[axisID];

            // An open or semi-open axis with exactly one ordinate takes that ordinate's labels,
            // code and ID as its own and keeps its categorisations directly. Every other axis goes
            // to the ordinate-tree branch.
            if (ordinateDict[axisID].Count == 1 && (!(axis is ClosedAxis)))
            {
                mAxisOrdinate singleOrd = mOrdinates.Single();

                axis.Labels = LabelsFor(singleOrd.Label, singleOrd.ConceptID);
                axis.Descriptions = DescriptionsFor(null, singleOrd.ConceptID);
                axis.Code = singleOrd.Code;
                axis.ExternalCodes["RC"] = axis.Code;
                axis.ExternalCodes["DB"] = singleOrd.ID.ToString();
                // From here on the axis carries the ordinate's database ID instead of the axis
                // row's.
                axis.dbID = singleOrd.ID;

                // Keys are assigned only for row-key ordinates whose key type is not empty.
                if(singleOrd.IsRowKey && !String.IsNullOrEmpty(singleOrd.TypeOfKey))
                    AssignKeys(singleOrd.TypeOfKey, axis);

                IEnumerable<IDimensionalCategorisation> categorizations = CategorisationsFor(singleOrd.ID, axis);
                // The casts match what CategorisationsFor builds per axis kind:
                // TypedCategorisation for open, SemiOpenCategorisation for semi-open.
                if (axis is OpenAxis)
                    ((OpenAxis)axis).DimensionalCategorizations = categorizations.Cast<TypedCategorisation>().ToList();
                else
                    ((SemiOpenAxis)axis).DimensionalCategorizations = categorizations.Cast<SemiOpenCategorisation>().ToList();
            }
            else
            {
                // Only closed axes are expected here; the cast throws InvalidCastException for any
                // other axis.
                ClosedAxis closedAxis = (ClosedAxis)axis;
                mAxisOrdinate firstOfMult = mOrdinates.First();
                // The axis label is taken from AxisLabel of whichever row the set yields first.
                axis.Labels = LabelsFor(firstOfMult.AxisLabel);
                // we need ids to assing relationships between ordinates - as ordinates are allowed to repeat inside AxisID - we need to first obtain them
                // as their code, as well as identify unique codes - let them be placed  at bottom has 0 parentID - and add their categorisations.
                List<OrdinateWithID> ordinates = new List<OrdinateWithID>();
                foreach (mAxisOrdinate mOrd in mOrdinates)
                {
                    // here we construct each and every ordinate.
                    OrdinateWithID ordWithID = new OrdinateWithID();
                    MapConceptBasics(mOrd.ID, mOrd.ConceptID, ordWithID.Ordinate, _modelContainer);
                    // The ordinate's own code is its database ID as text. The row/column code
                    // goes, trimmed, to ExternalCodes["RC"] and stays null when the source code is
                    // null.
                    ordWithID.Ordinate.Code = ordWithID.Ordinate.dbID.ToString();
                    ordWithID.Ordinate.ExternalCodes["RC"] = mOrd.Code?.Trim();
                    ordWithID.Ordinate.Labels = LabelsFor(mOrd.Label, mOrd.ConceptID);
                    ordWithID.Ordinate.Descriptions = DescriptionsFor(null, mOrd.ConceptID);
                    ordWithID.Ordinate.isAbstract = mOrd.IsAbstract;

                    IEnumerable<IDimensionalCategorisation> categorizations = CategorisationsFor(mOrd.ID, axis);
                    // The cast requires each closed-axis categorisation to implement
                    // IExplicitDimensionalCategorisation.
                    ordWithID.Ordinate.DimensionalCategorizations = categorizations.Cast<IExplicitDimensionalCategorisation>().ToList();
                    ordWithID.ID = mOrd.ID;
                    ordWithID.ParentID = mOrd.ParentID;
                    ordinates.Add(ordWithID);
                    // A shaded ID is removed once handled, so if the same ordinate ID appears
                    // again only its first ordinate is registered. The ContainsKey check keeps any
                    // entry already present in the shared ShadedPositions.
                    if (this.shadedIDs.Contains(mOrd.ID))
                    {
                        this.shadedIDs.Remove(mOrd.ID);
                        if (!_modelDependencies.ShadedPositions.ContainsKey(mOrd.ID))
                            _modelDependencies.ShadedPositions[mOrd.ID] = ordWithID.Ordinate;
                    }
                }
                List<Ordinate> finalOrds = new List<Ordinate>();
                foreach (OrdinateWithID oid in ordinates)
                {
                    // Children are found by matching ParentID to ID among this axis's rows. For
                    // example, with rows 10 (no parent), 11 and 12 (both parent 10), ordinate 10
                    // gets children 11 and 12 and is the only root.
                    oid.Ordinate.ChildOrdinates = ordinates.Where(ord => ord.ParentID == oid.ID).Select(ord => ord.Ordinate).ToList();
                    if (oid.ParentID == null)
                        finalOrds.Add(oid.Ordinate);
                }
                closedAxis.Ordinates = finalOrds;
            }
        }

        /// <summary>
        /// Maps additional properties of a Semi Open Axis.
        /// </summary>
        /// <param name="mAxis">Source axis entity.</param>
        /// <param name="axis">Destination semi open axis.</param>
        /// <exception cref="DomainNotFoundException"></exception>
        /// <exception cref="HierarchyNotFoundInDomainException"></exception>
        /// <exception cref="HierarchyNodeNotFoundInHierarchyException"></exception>
        private void MapSemiOpenAxis(mAxis mAxis, SemiOpenAxis axis)
        {
            axis.isMemberIncluded = mAxis.IsStartingMemberIncluded;

            // The domain must already be among the container's explicit domains; a missing one
            // raises DomainNotFoundException.
            ExplicitDomain domain = _modelContainer.Dictionary.ExplicitDomains.SingleOrDefault(dom => dom.dbID == mAxis.DomainID);
            if (domain == null)
                throw new DomainNotFoundException($"Domain (ID={mAxis.DomainID}) not found for semi open axis (ID={axis.dbID})");


            // The hierarchy must belong to that domain, and it is later passed into each
            // SemiOpenCategorisation.
            axis.Hierarchy = domain.Hierarchies.SingleOrDefault(hier => hier.dbID == mAxis.HierarchyID);
            if (axis.Hierarchy == null)
                throw new HierarchyNotFoundInDomainException($"Hierarchy (ID={mAxis.HierarchyID}) not found in domain (ID={mAxis.DomainID})");

            // Without a member ID the axis has no hierarchy node; with one, the node must exist in
            // the hierarchy.
            if (mAxis.MemberID != null)
            {
                axis.HierarchyNode = GetNodeFromHierarchy(axis.Hierarchy.HierarchyNodes, mAxis.MemberID.Value);

                if (axis.HierarchyNode == null)
                    throw new HierarchyNodeNotFoundInHierarchyException($"Node {mAxis.MemberID} not found in hierarchy (ID={mAxis.HierarchyID})");
            }

            // Common mapping and ordinates come last, because CategorisationsFor reads the
            // Hierarchy set above.
            MapAxisCommon(mAxis, axis);
        }

    }
}

/*
 * Attaches axes, with their ordinates and dimensional categorisations, to every table in the
 * model's reporting frameworks. The constructor reads ordinates, axes and categorisations into
 * dictionaries of sets, plus the IDs of shaded positions. Extract then walks frameworks,
 * taxonomies and tables and builds each table's axes once. Each axis row becomes a semi-open, open
 * or closed axis; MapAxisCommon sets orientation, order and code, and MapCorrespondingOrdinates
 * either folds a lone ordinate into an open or semi-open axis or builds a closed axis's ordinate
 * tree. CategorisationsFor resolves categorisation rows against the dimensions, metric domain and
 * explicit domains already held by the model container, so those must be extracted first, and it
 * throws when a referenced item is absent.
 */
using VELMELIN.DPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.DPM.Model.Extractor.DpmDb.Interfaces;
using VELMELIN.DPM.Model.Extractor.DpmDb.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using VELMELIN.DAL.Connector;
using VELMELIN.DPM.Model.Extractor.DpmDb.Exceptions;
using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Model.Extractor.DpmDb.Extractors
{
    public class EIOPAAxisExtractor : T4UExtractor, IExtractor<Axis>
    {
        private Dictionary<int, HashSet<mAxis>> axesDict;

        private Dictionary<int, HashSet<mOrdinateCategorisation>> categorisationsDict;

        private MetricSource categorisationSource;

        private Dictionary<int, HashSet<mAxisOrdinate>> ordinateDict;

        /// <summary>
        /// IDs of shaded positions. The sorted set drops duplicate IDs coming from the query. An ID
        /// is removed once its ordinate has been registered, so later ordinates with the same ID
        /// are not registered again.
        /// </summary>
        private SortedSet<int> shadedIDs = new SortedSet<int>();

        public EIOPAAxisExtractor(IDatabase dbConnector, DataModelContainer modelContainer, IQuerySet queries, MetricSource categorisationSource,
            ModelDependencies modelDependencies)
            : base(dbConnector, modelContainer, queries, modelDependencies)
        {
            this.categorisationSource = categorisationSource;

            ordinateDict =
                _dataReaderHelper.CreateDictOfSets<mAxisOrdinate>(
                    _sqlite.ExecuteReader(_queries.OrdinatesQuery));

            axesDict =
                _dataReaderHelper.CreateDictOfSets<mAxis>(_sqlite.ExecuteReader(_queries.AxesQuery));

            categorisationsDict =
                _dataReaderHelper.CreateDictOfSets<mOrdinateCategorisation>(
                    _sqlite.ExecuteReader(_queries.CategorisationsQuery));

            var reader = dbConnector.ExecuteReader(queries.ShadedPositionsQuery);
            // Only the first column of each row is read, as an integer ID.
            while(reader.Read())
                shadedIDs.Add(reader.GetInt32(0));
        }

        public IEnumerable<Axis> Extract()
        {
            var processedTables = new List<Table>();

            foreach (var framework in _modelContainer.ReportingRequirements.Frameworks)
            foreach (var taxonomy in framework.Taxonomies)
            foreach (var table in taxonomy.Tables)
            {
                // A table reached through more than one framework or taxonomy is built only once.
                // Its axes come from the first taxonomy in which it is met, because the lookup
                // below uses the taxonomy ID as well as the table ID.
                if (processedTables.Contains(table)) {
                    Logger.log.Debug($"Axis extraction for table {table.Code} omitted - alredy done");
                    continue;
                } 

                // The dictionary indexer throws KeyNotFoundException when no axes are recorded for
                // this taxonomy and table.
                var axes = axesDict[z.GetHashCode(taxonomy.dbID, table.dbID)];
                List<Axis> extractedAxes = new List<Axis>();

                foreach (var axis in axes)
                {
                    Axis newAxis;

                    // The semi-open flag is tested first, so a row flagged both semi-open and open
                    // becomes a SemiOpenAxis.
                    if (axis.IsSemiOpenAxis)
                    {
                        newAxis = new SemiOpenAxis();
                        MapConceptBasics(axis.ID, axis.ConceptID, newAxis, _modelContainer);
                        MapSemiOpenAxis(axis, (SemiOpenAxis) newAxis);
                    }
                    else if (axis.IsOpenAxis)
                    {
                        newAxis = new OpenAxis();
                        MapConceptBasics(axis.ID, axis.ConceptID, newAxis, _modelContainer);
                        MapAxisCommon(axis, newAxis);
                    }
                    else
                    {
                        newAxis = new ClosedAxis();
                        MapConceptBasics(axis.ID, axis.ConceptID, newAxis, _modelContainer);
                        MapAxisCommon(axis, newAxis);
                    }

                    extractedAxes.Add(newAxis);
                }

                // The axes reach callers through the table's TableComponents, not through the
                // value this method returns.
                table.TableComponents = extractedAxes;
                processedTables.Add(table);
                Logger.log.Debug($"Table {table.Code} axes extracted");
            }

            return null;
        }

        private void AssignKeys(string keyType, Axis targetAxis)
        {
            // Example: "*natural key*|*artificial key*" sets both flags. A trailing "|" gives an
            // empty last segment, which also counts as a natural key.
            string[] keys = keyType.Split('|');

            foreach (var key in keys)
                switch (key)
                {
                    case "*natural key*":
                    case "":
                        targetAxis.IsNaturalKey = true;
                        break;

                    case "*artificial key*":
                        targetAxis.IsArtificialKey = true;
                        break;

                    default:
                        List<string> foreignKeys = new List<string>();
                        // The pattern needs one or more capital letters followed by exactly eight
                        // parts, each a dot or a run of digits. For "AB.1.2.3.4" the parts are . 1
                        // . 2 . 3 . 4, so the whole text matches. The pattern is not anchored, so
                        // matches are found anywhere inside the segment.
                        var regex = new Regex(@"[A-Z]+(\.|[0-9]+){8}");
                        MatchCollection matches = regex.Matches(key);
                        // A Match's own Captures holds only the whole matched text, so each match
                        // adds one string.
                        foreach (Match match in matches)
                            foreach (Capture capture in match.Captures)
                                foreignKeys.Add(capture.Value);
                        // Each segment that is not a key marker replaces ForeignKeys, so with
                        // several such segments only the matches of the last one remain.
                        targetAxis.ForeignKeys = foreignKeys.ToArray();
                        break;
                }
        }

        private IEnumerable<IDimensionalCategorisation> CategorisationsFor(int ordinateID, Axis axis)
        {
            // An ordinate with no categorisation rows gets an empty list.
            if (!categorisationsDict.ContainsKey(ordinateID)) return new List<IDimensionalCategorisation>();

            var categorisations = new List<IDimensionalCategorisation>();
            foreach (var mCat in categorisationsDict[ordinateID])
                if (axis is OpenAxis)
                {
                    // SingleOrDefault also throws InvalidOperationException if two dimensions
                    // share this database ID.
                    var openAxisDimension = _modelContainer.Dictionary.Dimensions.SingleOrDefault(d => d.dbID == mCat.DimensionID);

                    if (openAxisDimension == null)
                        throw new DimensionNotFoundException($"Dimension (ID={mCat.DimensionID}) not found for open axis (ID={axis.dbID})");

                    categorisations.Add(new TypedCategorisation(openAxisDimension));
                }
                else if (axis is ClosedAxis)
                {
                    // Rows in the metric domain resolve to a metric member, matched on both member
                    // ID and owner prefix.
                    if (_modelDependencies.MetricDomainCode == mCat.DomainCode)
                    {
                        var metric = _modelContainer.Dictionary.MetricDomain.Members.SingleOrDefault(met => ((Concept)met).dbID == mCat.MemberID && ((Concept)met).Owner.Prefix == mCat.OwnerPrefix);

                        if (metric == null)
                            throw new MemberNotFoundInDomainException(
                                $"Metric {mCat.MemberCode} (MemberID={mCat.MemberID}) not found");

                        categorisations.Add(new MetricCategorisation(metric));
                    }
                    else
                    {
                        var openAxisDimension = _modelContainer.Dictionary.Dimensions.SingleOrDefault(d => d.dbID == mCat.DimensionID);

                        if (openAxisDimension == null)
                            throw new DimensionNotFoundException($"Dimension (ID={mCat.DimensionID}) not found for open axis (ID={axis.dbID})");

                        // The dimension's domain is cast to ExplicitDomain, so a dimension over a
                        // typed domain throws InvalidCastException here.
                        var defaultDomain = (ExplicitDomain) openAxisDimension.Domain;
                        List<IDomainMember> members = new List<IDomainMember>();

                        var definedMember = defaultDomain.Members.SingleOrDefault(mem => mem.dbID == mCat.MemberID);

                        if (definedMember == null)
                            throw new MemberNotFoundInDomainException(
                                $"Member {mCat.MemberCode} (ID={mCat.MemberID}) not found in domain {defaultDomain.Code} (ID={defaultDomain.dbID})");

                        members.Add(definedMember);

                        // Each row yields a DimensionMember holding exactly one member.
                        categorisations.Add(new DimensionMember(openAxisDimension, members));
                    }
                }
                else if (axis is SemiOpenAxis)
                {
                    var semiOpenAxisDimension = _modelContainer.Dictionary.Dimensions.SingleOrDefault(d => d.dbID == mCat.DimensionID);

                    if (semiOpenAxisDimension == null)
                        throw new DimensionNotFoundException($"Dimension (ID={mCat.DimensionID}) not found for open axis (ID={axis.dbID})");

                    var defaultDomain = (ExplicitDomain) semiOpenAxisDimension.Domain;
                    List<IDomainMember> categs = new List<IDomainMember>();

                    // The axis's own member, when set, is the only listed member; otherwise the
                    // list stays empty.
                    if (((SemiOpenAxis)axis).Member != null)
                        categs = new List<IDomainMember>{((SemiOpenAxis)axis).Member};
  
                    // The hierarchy is read from the axis, so it must be assigned before ordinates
                    // are mapped. MapSemiOpenAxis assigns it before calling MapAxisCommon.
                    var hierarchy = ((SemiOpenAxis)axis).Hierarchy;
                    

                    categorisations.Add(new SemiOpenCategorisation(semiOpenAxisDimension, categs, hierarchy));
                }

            return categorisations;
        }

        private void MapAxisCommon(mAxis mAxis, Axis axis)
        {
            axis.AxisType = _enumConverter.AxisTypeConverter(mAxis.Orientation);
            // Value throws if the row has no order. The code joins orientation and order:
            // orientation "Y" with order 2 gives "Y2". Open and semi-open axes with a single
            // ordinate later replace it with the ordinate's code.
            axis.Order = mAxis.Order.Value;
            axis.Code = mAxis.Orientation + axis.Order;

            MapCorrespondingOrdinates(mAxis.ID, axis);
        }

        /// <summary>
        ///     Maps the corresponding ordinates of the axis and either flattens ordinate categorization or maps
        ///     the ordinates with their child ordinates and their categorization.
        /// </summary>
        /// <param name="axisID">The database identifier.</param>
        /// <param name="axis">The axis.</param>
        private void MapCorrespondingOrdinates(int axisID, Axis axis)
        {
            // The indexer throws KeyNotFoundException if the axis has no ordinate rows.
            var ordinates = ordinateDict[axisID];

            // Only an open or semi-open axis with exactly one ordinate takes this branch. Every
            // other axis must be a ClosedAxis, since an open or semi-open axis with any other
            // count fails the cast below with InvalidCastException.
            if (ordinateDict[axisID].Count == 1 && !(axis is ClosedAxis))
            {
                var ordinate = ordinates.Single();

                axis.Labels = LabelsFor(ordinate.Label, ordinate.ConceptID);
                axis.Descriptions = DescriptionsFor(null, ordinate.ConceptID);
                // The axis takes over the ordinate's code, labels, descriptions and database ID,
                // and the ordinate ID is also recorded under the "DB" external code.
                axis.Code = ordinate.Code;
                axis.ExternalCodes["RC"] = axis.Code;
                axis.ExternalCodes["DB"] = ordinate.ID.ToString();
                axis.dbID = ordinate.ID;

                // Keys are parsed only for row-key ordinates with a non-empty key type, so
                // AssignKeys never receives an empty string as the whole key text.
                if (ordinate.IsRowKey && !string.IsNullOrEmpty(ordinate.TypeOfKey))
                    AssignKeys(ordinate.TypeOfKey, axis);

                var cats = CategorisationsFor(ordinate.ID, axis);

                // These casts rely on CategorisationsFor producing TypedCategorisation for open
                // axes and SemiOpenCategorisation for semi-open ones.
                if (axis is OpenAxis)
                    ((OpenAxis)axis).DimensionalCategorizations = cats.Cast<TypedCategorisation>().ToList();
                else
                  ((SemiOpenAxis)axis).DimensionalCategorizations = cats.Cast<SemiOpenCategorisation>().ToList();

                return;
            }
            else
            {
                var closedAxis = (ClosedAxis)axis;

                var firstOrdinate = ordinates.First();

                // The axis label comes from the axis label text of whichever ordinate the set
                // enumerates first.
                axis.Labels = LabelsFor(firstOrdinate.AxisLabel);

                var rawOrds = new List<OrdinateWithID>();
                foreach (var mOrdinate in ordinates)
                {
                    var ordinateWithID = new OrdinateWithID();

                    MapConceptBasics(mOrdinate.ID, mOrdinate.ConceptID, ordinateWithID.Ordinate, _modelContainer);

                    // A closed-axis ordinate's Code is its database ID as text. The row code,
                    // trimmed, goes under the "RC" external code.
                    ordinateWithID.Ordinate.Code = ordinateWithID.Ordinate.dbID.ToString();
                    ordinateWithID.Ordinate.ExternalCodes["RC"] = mOrdinate.Code?.Trim();

                    ordinateWithID.Ordinate.Labels = LabelsFor(mOrdinate.Label, mOrdinate.ConceptID);
                    ordinateWithID.Ordinate.Descriptions = DescriptionsFor(null, mOrdinate.ConceptID);

                    ordinateWithID.Ordinate.isAbstract = mOrdinate.IsAbstract;

                    var cats = CategorisationsFor(mOrdinate.ID, axis);
                    ordinateWithID.Ordinate.DimensionalCategorizations = cats.Cast<IExplicitDimensionalCategorisation>().ToList();
                    ordinateWithID.ID = mOrdinate.ID;
                    ordinateWithID.ParentID = mOrdinate.ParentID;

                    rawOrds.Add(ordinateWithID);

                    // A shaded ID is registered against the ordinate object just built. Removing
                    // the ID from the set means this check succeeds at most once per ID in this
                    // extractor, and an entry already present in ShadedPositions is kept.
                    if (shadedIDs.Contains(mOrdinate.ID))
                    {
                        shadedIDs.Remove(mOrdinate.ID);
                        if (!_modelDependencies.ShadedPositions.ContainsKey(mOrdinate.ID))
                            _modelDependencies.ShadedPositions[mOrdinate.ID] = ordinateWithID.Ordinate;
                    }
                }

                var baseOrdinates = new List<Ordinate>();

                foreach (var ordi in rawOrds)
                {
                    // Children are found by matching ParentID to ID within this axis only.
                    // Example: IDs 10 (no parent), 11 and 12 (parent 10) give Ordinates = [10],
                    // and 10 has children [11, 12]. An ordinate whose parent lies outside the axis
                    // is neither a root nor anyone's child.
                    ordi.Ordinate.ChildOrdinates = rawOrds.Where(ord => ord.ParentID == ordi.ID)
                        .Select(ord => ord.Ordinate)
                        .ToList();

                    if (ordi.ParentID == null)
                        baseOrdinates.Add(ordi.Ordinate);
                }

                closedAxis.Ordinates = baseOrdinates;
            }
        }

        private void MapSemiOpenAxis(mAxis mAxis, SemiOpenAxis axis)
        {
            axis.isMemberIncluded = mAxis.IsStartingMemberIncluded;

            // The domain must already be among the model container's explicit domains, so domains
            // are extracted before axes.
            var domain =
                _modelContainer.Dictionary.ExplicitDomains.SingleOrDefault(dom => dom.dbID == mAxis.DomainID);

            if (domain == null)
                throw new DomainNotFoundException($"Domain (ID={mAxis.DomainID}) not found for semi open axis (ID={axis.dbID})");

            // The hierarchy is resolved before MapAxisCommon runs because ordinate mapping reads
            // axis.Hierarchy when it builds semi-open categorisations.
            axis.Hierarchy = domain.Hierarchies.SingleOrDefault(hier => hier.dbID == mAxis.HierarchyID);

            if (axis.Hierarchy == null)
                throw new HierarchyNotFoundInDomainException($"Hierarchy (ID={mAxis.HierarchyID}) not found in domain (ID={mAxis.DomainID})");

            // A starting member is optional. When one is given, it must be found as a node of the
            // chosen hierarchy.
            if (mAxis.MemberID != null)
            {
                axis.HierarchyNode = GetNodeFromHierarchy(axis.Hierarchy.HierarchyNodes, (int)mAxis.MemberID);
                if (axis.HierarchyNode == null)
                    throw new HierarchyNodeNotFoundInHierarchyException($"Node {mAxis.MemberID} not found in hierarchy (ID={mAxis.HierarchyID})");
            }

            // Called last so that the hierarchy and node above are already set when ordinates and
            // categorisations are built.
            MapAxisCommon(mAxis, axis);
        }

        /// <summary>
        /// Pairs an ordinate with its row ID and parent ID so that the tree can be linked after all
        /// ordinates of an axis exist. The Ordinate instance is created up front for
        /// MapConceptBasics to fill.
        /// </summary>
        private class OrdinateWithID
        {
            public int ID;

            public Ordinate Ordinate = new Ordinate();

            public int? ParentID;
        }

        public enum MetricSource
        {
            HD = 0,
            MD = 1
        }
    }
}

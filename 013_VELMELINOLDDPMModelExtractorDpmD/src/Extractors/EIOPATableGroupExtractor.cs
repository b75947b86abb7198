/*
 * Builds the tree of table groups and tables for each taxonomy in the model container and stores
 * the top level on the taxonomy. The constructor picks one group query and one table query, chosen
 * by the TableDeterminator and by whether the database contains releases. It groups their rows
 * into dictionaries keyed by a hash of taxonomy ID and parent ID. Extract starts the recursion at
 * parent -1, and MapGroups descends into child groups and into MapTables. MapTables reuses any
 * Table already built in the same Extract run, so a table reached from several places is one
 * object.
 */
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model;
using VELMELIN.DAL.Connector;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using VELMELIN.OLDDPM.Model;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Extractors
{
    public class EIOPATableGroupExtractor : T4UExtractor, IExtractor<TableGroup>
    {
        #region Enums

        /// <summary>
        /// Selects the leaf or the business variant of the group and table queries.
        /// </summary>
        public enum TableDeterminator
        {
            LEAF,
            BUSINESS_TABLE
        }

        #endregion Enums

        #region Fields

        /// <summary>
        /// Tables built during the current Extract, searched by dbID to share instances; reset at
        /// the start of each Extract.
        /// </summary>
        private List<Table> _allTables;

        /// <summary>
        /// Group rows keyed by hashCodeHelper's value for a taxonomy dbID and a parent group ID,
        /// with -1 standing as the parent of top-level groups.
        /// </summary>
        private Dictionary<int, HashSet<mTableGroup>> _groupsDict;

        private Dictionary<int, HashSet<mTable>> _tablesDict;

        #endregion Fields

        #region Constructors

        public EIOPATableGroupExtractor(IDatabase dbConnection,
                                         DataModelContainer modelContainer,
                                         IQuerySet queries,
                                         TableDeterminator tabDet,
                                         ModelDependencies modelDependencies,
                                         IDatabaseVersionHelper databaseVersionHelper)
         : base(dbConnection, modelContainer, queries, modelDependencies)
        {
            if (tabDet == TableDeterminator.LEAF)
            {
                _groupsDict = _dataReaderHelper.CreateDictOfSets<mTableGroup>(_sqlite.ExecuteReader(queries.TableGroupsLeafQuery));
                // Databases with releases use the Extended table query; the group query does not
                // change.
                if (databaseVersionHelper.ContainsReleases(_sqlite, _queries))
                    _tablesDict = _dataReaderHelper.CreateDictOfSets<mTable>(_sqlite.ExecuteReader(queries.ExtendedTablesLeafQuery));
                else
                    _tablesDict = _dataReaderHelper.CreateDictOfSets<mTable>(_sqlite.ExecuteReader(queries.TablesLeafQuery));
            }
            else
            {
                _groupsDict = _dataReaderHelper.CreateDictOfSets<mTableGroup>(_sqlite.ExecuteReader(queries.TableGroupsBusinessQuery));
                if (databaseVersionHelper.ContainsReleases(_sqlite, _queries))
                    _tablesDict = _dataReaderHelper.CreateDictOfSets<mTable>(_sqlite.ExecuteReader(queries.ExtendedTablesBusinessQuery));
                else
                    _tablesDict = _dataReaderHelper.CreateDictOfSets<mTable>(_sqlite.ExecuteReader(queries.TablesBusinessQuery));
            }
        }

        #endregion Constructors

        #region Methods

        public IEnumerable<TableGroup> Extract()
        {
            _allTables = new List<Table>();
            foreach (Framework framework in _modelContainer.ReportingRequirements.Frameworks)
            {
                foreach (Taxonomy taxonomy in framework.Taxonomies)
                {
                    // -1 requests the rows that have no parent group. The return value is null;
                    // the results live on the taxonomies.
                    taxonomy.TableGroups = MapGroups(taxonomy, -1);
                    taxonomy.RootTables = MapTables(taxonomy, -1);
                }
            }

            return null;
        }

        private IEnumerable<TableGroup> MapGroups(Taxonomy Taxonomy, int parent)
        {
            List<TableGroup> result = new List<TableGroup>();
            int combinationID = hashCodeHelper.GetHashCode(Taxonomy.dbID, parent);
            if (!_groupsDict.ContainsKey(combinationID)) return result;

            foreach (mTableGroup mTg in _groupsDict[combinationID])
            {
                TableGroup tableGroup = new TableGroup();

                MapTableGroupCommon(mTg, tableGroup);

                // A group's children are stored under the key of the taxonomy and this group's ID.
                // These checks avoid building empty lists, so a group without children leaves
                // TableGroups or Tables unset.
                int childCombinationID = hashCodeHelper.GetHashCode(Taxonomy.dbID, mTg.ID);
                if (_groupsDict.ContainsKey(childCombinationID)) tableGroup.TableGroups = MapGroups(Taxonomy, mTg.ID);
                if (_tablesDict.ContainsKey(childCombinationID)) tableGroup.Tables = MapTables(Taxonomy, mTg.ID);

                result.Add(tableGroup);
                Logger.log.Debug($"Table group {tableGroup.Code} extracted");
            }

            return result;
        }

        private void MapTableGroupCommon(mTableGroup mTg, Concept tableGroup)
        {
            MapConceptBasics(mTg.ID, mTg.ConceptID, tableGroup, _modelContainer);
            tableGroup.Labels = LabelsFor(mTg.Label, mTg.ConceptID);
            tableGroup.Descriptions = DescriptionsFor(null, mTg.ConceptID);
            // Spaces in codes become underscores, so "A B" becomes "A_B".
            tableGroup.Code = mTg.Code.Replace(" ", "_");
        }

        private IEnumerable<Table> MapTables(Taxonomy Taxonomy, int parent)
        {
            List<Table> result = new List<Table>();

            int combinationID = hashCodeHelper.GetHashCode(Taxonomy.dbID, parent);
            if (!_tablesDict.ContainsKey(combinationID)) return result;

            foreach (mTable mTable in _tablesDict[combinationID])
            {
                // Because _allTables spans every taxonomy in this run, a table ID met again, even
                // under another taxonomy, yields the first instance with its original labels and
                // codes. SingleOrDefault would throw on two tables with one dbID, but tables are
                // only added on the path where none was found.
                Table potentialExisting = _allTables.SingleOrDefault(t => t.dbID == mTable.ID);
                if (potentialExisting != null)
                {
                    result.Add(potentialExisting);
                }
                else
                {
                    Table table = new Table();

                    MapConceptBasics(mTable.ID, mTable.ConceptID, table, _modelContainer);
                    table.Labels = LabelsFor(mTable.Label, mTable.ConceptID);
                    table.Descriptions = DescriptionsFor(null, mTable.ConceptID);
                    table.Code = mTable.Code.Replace(" ", "_");
                    table.Release = mTable.Release;
                    // Without a filing indicator in the row, one is derived from the raw code,
                    // spaces kept, by stripping a final pair of dot-number segments:
                    // "S.01.01.01.01" becomes "S.01.01". A code without such a tail is kept whole.
                    if (!string.IsNullOrEmpty(mTable.XbrlFilingIndicator))
                        table.ExternalCodes["FI"] = mTable.XbrlFilingIndicator;
                    else
                    {
                        Regex filingIndicatorFromCodeRegEx = new Regex(@"\.[0-9]+\.[0-9]+$");
                        table.ExternalCodes["FI"] = filingIndicatorFromCodeRegEx.Replace(mTable.Code, "");
                    }
                    result.Add(table);
                    _allTables.Add(table);
                }
            }

            return result;
        }

        #endregion Methods
    }
}

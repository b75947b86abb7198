/*
 * Builds the nested tree of table groups and tables for every taxonomy in the model container. The
 * constructor picks one of two query pairs by TableDeterminator, and both results are keyed by a
 * hash of taxonomy ID and parent ID. Extract starts MapGroups at parent -1, the root level;
 * MapGroups recurses with each group's own ID as the next parent and calls MapTables for the
 * tables under it, and Extract then maps the root tables. _allTables is shared across the whole
 * run, so a table reached from several parents becomes a single Table object.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.DPM.Model;
using VELMELIN.DPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.DPM.Model.Extractor.DpmDb.Interfaces;
using VELMELIN.DPM.Model.Extractor.DpmDb.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace VELMELIN.DPM.Model.Extractor.DpmDb.Extractors
{

    public class EIOPATableGroupExtractor : T4UExtractor, IExtractor<TableGroup>
    {
        /// <summary>
        /// Chooses whether groups and tables are read with the leaf queries or the business-table
        /// queries; any value other than LEAF uses the business queries.
        /// </summary>
        public enum TableDeterminator
        {
            LEAF, BUSINESS_TABLE
        }

        /// <summary>
        /// Cleared at the start of each Extract and spanning every taxonomy in that run, so the
        /// lookup by dbID also reuses a table across taxonomies.
        /// </summary>
        private List<Table> _allTables;
        private Dictionary<int, HashSet<mTableGroup>> _groupsDict;
        private Dictionary<int, HashSet<mTable>> _tablesDict;


        public EIOPATableGroupExtractor(IDatabase dbConnection, DataModelContainer modelContainer, IQuerySet queries, TableDeterminator tabDet, ModelDependencies modelDependencies) : base(dbConnection, modelContainer, queries, modelDependencies)
        {
            if(tabDet == TableDeterminator.LEAF)
            {
                _groupsDict = _dataReaderHelper.CreateDictOfSets<mTableGroup>(_sqlite.ExecuteReader(queries.TableGroupsLeafQuery));
                _tablesDict = _dataReaderHelper.CreateDictOfSets<mTable>(_sqlite.ExecuteReader(queries.TablesLeafQuery));
            } else
            {
                _groupsDict = _dataReaderHelper.CreateDictOfSets<mTableGroup>(_sqlite.ExecuteReader(queries.TableGroupsBusinessQuery));
                _tablesDict = _dataReaderHelper.CreateDictOfSets<mTable>(_sqlite.ExecuteReader(queries.TablesBusinessQuery));
            }


        }

        public IEnumerable<TableGroup> Extract()
        {
            _allTables = new List<Table>();
            foreach (var framework in _modelContainer.ReportingRequirements.Frameworks)
            {
                foreach (var taxonomy in framework.Taxonomies)
                {
                    // Groups are mapped before root tables so that root-level tables already
                    // created inside groups are reused rather than built again.
                    taxonomy.TableGroups = MapGroups(taxonomy, -1);
                    taxonomy.RootTables = MapTables(taxonomy, -1);
                }
            }

            return null;
            
        }

        


        private IEnumerable<TableGroup> MapGroups(Taxonomy Taxonomy, int parent)
        {

            var mapped = new List<TableGroup>();

            var key = HashHelper.GetHashCode(new int[] { Taxonomy.dbID, parent });

            if (!_groupsDict.ContainsKey(key))
            {
                return mapped;
            }
            
            foreach (var mTg in _groupsDict[key])
            {

                var tableGroup = new TableGroup();
                MapTableGroupCommon(mTg, tableGroup);

                // Child key uses the same taxonomy with this group's ID as parent: group 7 in
                // taxonomy 3 looks up children under (3, 7). Without either entry, the group's
                // TableGroups or Tables keep their defaults.
                var key2 = HashHelper.GetHashCode(new int[] { Taxonomy.dbID, mTg.ID });
                if (_groupsDict.ContainsKey(key2)) tableGroup.TableGroups = MapGroups(Taxonomy, mTg.ID);
                
                if(_tablesDict.ContainsKey(key2)) tableGroup.Tables = MapTables(Taxonomy, mTg.ID);
                
                mapped.Add(tableGroup);
                Logger.log.Debug($"Table group {tableGroup.Code} extracted");
            }         

            return mapped;
        }

        private void MapTableGroupCommon(mTableGroup mTg, Concept tableGroup)
        {
            MapConceptBasics(mTg.ID, mTg.ConceptID, tableGroup, _modelContainer);
            tableGroup.Labels = LabelsFor(mTg.Label, mTg.ConceptID);
            tableGroup.Descriptions = DescriptionsFor(null, mTg.ConceptID);
            // Spaces become underscores, so a code "A B" is stored as "A_B".
            tableGroup.Code = mTg.Code.Replace(" ", "_");
        }

        private IEnumerable<Table> MapTables(Taxonomy Taxonomy, int parent)
        {
            var mapped = new List<Table>();

            var key = HashHelper.GetHashCode(new int[] { Taxonomy.dbID, parent });
            if (!_tablesDict.ContainsKey(key)) return mapped;


            foreach (var mTable in _tablesDict[key])
            {
                // SingleOrDefault throws if _allTables held two tables with the same dbID; adding
                // a table only after this check keeps dbIDs unique.
                var potentialExisting = _allTables.SingleOrDefault(t => t.dbID == mTable.ID);
                if(potentialExisting != null)
                {
                    mapped.Add(potentialExisting);
                    continue;
                }

                var table = new Table();
                MapConceptBasics(mTable.ID, mTable.ConceptID, table, _modelContainer);
                table.Labels = LabelsFor(mTable.Label, mTable.ConceptID);
                table.Descriptions = DescriptionsFor(null, mTable.ConceptID);
                table.Code = mTable.Code.Replace(" ", "_");
                if (!string.IsNullOrEmpty(mTable.XbrlFilingIndicator))
                    table.ExternalCodes["FI"] = mTable.XbrlFilingIndicator;
                else
                {
                    // Without a filing indicator, the code as read from the database (before the
                    // underscore replacement) loses a trailing pair of dot-separated numbers:
                    // "S.02.01.01" gives "S.02". A code without such a suffix is kept whole.
                    Regex rx = new Regex(@"\.[0-9]+\.[0-9]+$");
                    table.ExternalCodes["FI"] = rx.Replace(mTable.Code, "");
                }
                mapped.Add(table);
                _allTables.Add(table);
            }

            return mapped;
        }

    }
}

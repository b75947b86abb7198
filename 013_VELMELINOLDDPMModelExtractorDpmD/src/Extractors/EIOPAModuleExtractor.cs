/*
 * Builds Module objects for every taxonomy of the frameworks already held in the model container
 * and attaches them to those taxonomies. The constructor reads module rows and module-to-table
 * link rows once into dictionaries of sets. Extract then walks frameworks and taxonomies, maps
 * each module row's concept data, and resolves its table groups and tables against objects the
 * taxonomy already holds. The frameworks, the taxonomies, and their table groups and tables must
 * therefore be in the container before Extract runs.
 */
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model;
using VELMELIN.DAL.Connector;
using VELMELIN.OLDDPM.Model;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Extractors
{
    public class EIOPAModuleExtractor : T4UExtractor, IExtractor<Module>
    {
        #region Fields

        /// <summary>
        /// Module rows grouped under an integer key; Extract looks them up by taxonomy.dbID.
        /// </summary>
        private Dictionary<int, HashSet<mModule>> modulesDict;

        /// <summary>
        /// Module-to-table link rows, looked up by the key hashCodeHelper derives from a module ID
        /// and taxonomy ID; MapGroupsFor reads TemplateID and MapTablesFor reads TableID from each
        /// row.
        /// </summary>
        private Dictionary<int, HashSet<mModuleTable>> moduleComponents;

        #endregion Fields

        #region Constructors

        public EIOPAModuleExtractor(IDatabase dbConnector,
                                 DataModelContainer modelContainer,
                                 IQuerySet queries,
                                 ModelDependencies modelDependencies)
            : base(dbConnector, modelContainer, queries, modelDependencies)
        {
            // Both queries run here, once per instance, so repeated Extract calls reuse the same
            // rows.
            modulesDict = _dataReaderHelper.CreateDictOfSets<mModule>(_sqlite.ExecuteReader(queries.ModulesQuery));
            moduleComponents = _dataReaderHelper.CreateDictOfSets<mModuleTable>(_sqlite.ExecuteReader(queries.ModuleTableGroupsQuery));
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Sets Module properties from db.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Module> Extract()
        {
            foreach (Framework framework in _modelContainer.ReportingRequirements.Frameworks)
            {
                foreach (Taxonomy taxonomy in framework.Taxonomies)
                {
                    List<Module> modules = new List<Module>();
                    // A taxonomy with no module rows is skipped before the assignment below, so
                    // its Modules keeps whatever value it had.
                    if (!modulesDict.ContainsKey(taxonomy.dbID)) continue;

                    HashSet<mModule> mModules = modulesDict[taxonomy.dbID];
                    foreach (mModule mMod in mModules)
                    {
                        Module module = new Module();

                        MapConceptBasics(mMod.ID, mMod.ConceptID, module, _modelContainer);

                        module.Code = mMod.Code;
                        module.Labels = LabelsFor(mMod.Label, mMod.ConceptID);
                        module.Descriptions = DescriptionsFor(null, mMod.ConceptID);
                        module.SchemaRef = mMod.XbrlSchemaRef;

                        // Both lookups build their key from the row's own TaxonomyID rather than
                        // taxonomy.dbID.
                        module.TableGroups = MapGroupsFor(mMod.ID, mMod.TaxonomyID, module.Code, taxonomy);
                        module.RootTables = MapTablesFor(mMod.ID, mMod.TaxonomyID, module.Code, taxonomy);

                        modules.Add(module);
                        Logger.log.Debug($"Module {module.Code} extracted");
                    }

                    taxonomy.Modules = modules;
                }
            }

            // The modules reach callers only through each taxonomy's Modules; the return value is
            // null.
            return null;
        }

        private IEnumerable<TableGroup> MapGroupsFor(int moduleID, int taxonomyID, string moduleCode, Taxonomy Taxonomy)
        {
            IEnumerable<TableGroup> allGroups = Taxonomy.TableGroupsFlat;
            int combinationID = hashCodeHelper.GetHashCode(moduleID, taxonomyID);
            if (!moduleComponents.ContainsKey(combinationID)) return new List<TableGroup>();

            List<TableGroup> tableGroups = new List<TableGroup>();

            HashSet<mModuleTable> mModTables = moduleComponents[combinationID];
            foreach (mModuleTable mModTab in mModTables)
            {
                // SingleOrDefault throws if two groups share the dbID; a link with no matching
                // group is silently dropped.
                TableGroup tableGroup = allGroups.SingleOrDefault(g => g.dbID == mModTab.TemplateID);
                if (tableGroup != null) tableGroups.Add(tableGroup);
            }

            return tableGroups;
        }

        private IEnumerable<Table> MapTablesFor(int moduleID, int taxonomyID, string moduleCode, Taxonomy Taxonomy)
        {
            IEnumerable<Table> allTables = Taxonomy.Tables;
            int combinationID = hashCodeHelper.GetHashCode(moduleID, taxonomyID);
            // A module with no link rows gets an empty list, not null.
            if (!moduleComponents.ContainsKey(combinationID)) return new List<Table>();

            List<Table> tables = new List<Table>();

            HashSet<mModuleTable> mModTables = moduleComponents[combinationID];
            foreach (mModuleTable mModTab in mModTables)
            {
                // Same matching as MapGroupsFor, but by TableID against the taxonomy's Tables.
                Table table = allTables.SingleOrDefault(t => t.dbID == mModTab.TableID);
                if (table != null) tables.Add(table);
            }

            return tables;
        }

        #endregion Methods
    }
}

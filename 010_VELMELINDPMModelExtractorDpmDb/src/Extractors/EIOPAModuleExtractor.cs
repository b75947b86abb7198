/*
 * Attaches modules to every taxonomy already held in the model container's frameworks. The
 * constructor loads module rows grouped by taxonomy ID and module-table rows grouped by a key
 * hashed from module ID and taxonomy ID. Extract walks each taxonomy, builds one Module per row,
 * and resolves its table groups and root tables against objects the taxonomy already holds, so
 * TableGroupsFlat and Tables must be filled before Extract runs. Results are written onto each
 * Taxonomy.Modules rather than returned.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.DPM.Model;
using VELMELIN.DPM.Model.Extractor.DpmDb.Extractors;
using VELMELIN.DPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.DPM.Model.Extractor.DpmDb.Interfaces;
using VELMELIN.DPM.Model.Extractor.DpmDb.Model;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.DPM.Model.Extractor.DpmDb.Extractors
{
    public class EIOPAModuleExtractor : T4UExtractor, IExtractor<Module>
    {
        private Dictionary<int, HashSet<mModule>> modulesDict;
        /// <summary>
        /// Group and table links both come from this one set: each row's TemplateID is matched
        /// against table groups and its TableID against tables.
        /// </summary>
        private Dictionary<int, HashSet<mModuleTable>> moduleComponents;

        public EIOPAModuleExtractor(IDatabase dbConnector, DataModelContainer modelContainer, IQuerySet queries, ModelDependencies modelDependencies) : base(dbConnector, modelContainer, queries, modelDependencies)
        {
            modulesDict = _dataReaderHelper.CreateDictOfSets<mModule>(_sqlite.ExecuteReader(queries.ModulesQuery));
            moduleComponents = _dataReaderHelper.CreateDictOfSets<mModuleTable>(_sqlite.ExecuteReader(queries.ModuleTableGroupsQuery));
        }

        public IEnumerable<Module> Extract()
        {
            foreach (var framework in _modelContainer.ReportingRequirements.Frameworks)
            {
                foreach(var taxonomy in framework.Taxonomies)
                {
                    var mapped = new List<Module>();
                    // A taxonomy with no module rows is skipped, so its Modules property is left
                    // as it was rather than set to an empty list.
                    if (!modulesDict.ContainsKey(taxonomy.dbID)) continue;

                    var mods = modulesDict[taxonomy.dbID];
                    foreach(var mod in mods)
                    {

                        var module = new Module();
                        MapConceptBasics(mod.ID, mod.ConceptID, module, _modelContainer);
                        module.Code = mod.Code;
                        module.Labels = LabelsFor(mod.Label, mod.ConceptID);
                        module.Descriptions = DescriptionsFor(null, mod.ConceptID);
                        module.SchemaRef = mod.XbrlSchemaRef;

                        module.TableGroups = MapGroupsFor(mod.ID, mod.TaxonomyID, module.Code, taxonomy);
                        module.RootTables = MapTablesFor(mod.ID, mod.TaxonomyID, module.Code, taxonomy);

                        mapped.Add(module);
                        Logger.log.Debug($"Module {module.Code} extracted");

                    }

                    // Replaces, rather than appends to, any modules set earlier on this taxonomy.
                    taxonomy.Modules = mapped;
                }

                
            }
            // The extracted modules are reached through the taxonomies, not through this return
            // value.
            return null;
        }

        private IEnumerable<TableGroup> MapGroupsFor(int moduleID, int taxonomyID, string moduleCode, Taxonomy Taxonomy)
        {

            var tableGroups = Taxonomy.TableGroupsFlat;

            // Same two-part key as MapTablesFor, module ID then taxonomy ID; a module without
            // component rows gets an empty list.
            var key = HashHelper.GetHashCode(new int[] { moduleID, taxonomyID });

            if (!moduleComponents.ContainsKey(key))
            {
                return new List<TableGroup>();
            }
            
            var mModTables = moduleComponents[key];
            var mapped = new List<TableGroup>();
            foreach (var mModTab in mModTables)
            {
                // SingleOrDefault throws if two groups share a dbID, and a TemplateID with no
                // matching group is dropped without notice.
                var t = tableGroups.SingleOrDefault(g => g.dbID == mModTab.TemplateID);
                if(t != null) mapped.Add(t);
            }

            return mapped;
        }

        private IEnumerable<Table> MapTablesFor(int moduleID, int taxonomyID, string moduleCode, Taxonomy Taxonomy)
        {
            var tables = Taxonomy.Tables;

            var key = HashHelper.GetHashCode(new int[] { moduleID, taxonomyID });

            if (!moduleComponents.ContainsKey(key))
            {
                return new List<Table>();
            }

            var mModTables = moduleComponents[key];
            var mapped = new List<Table>();
            foreach (var mModTab in mModTables)
            {
                // Same lookup as MapGroupsFor but against TableID and the taxonomy's Tables, so
                // one component row can contribute both a group and a table.
                var t = tables.SingleOrDefault(t2 => t2.dbID == mModTab.TableID);
                if (t != null) mapped.Add(t);
            }

            return mapped;
        }
    }
}

/*
 * Builds read-only lists of table DTOs from the reporting requirements held by the model
 * container. Each lookup resolves a framework, then a taxonomy within it, then a module, table
 * group or table where needed, through the inherited dpmHelper. The results are passed whole,
 * together with the resolved framework and taxonomy, to TableMapper. GetAll walks every framework
 * and taxonomy once and keeps the result for later calls, while the scoped lookups build a new
 * list on every call. Unlike table groups, tables are mapped as a flat list with no recursion.
 */
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.DPM.DTO.Exceptions;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;
using System.Collections.Generic;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper;
using VELMELIN.OLDDPM.Model;
using VELMELIN.RTK.DPM.DTO.Enums;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Repository {
    public class TableRepository : RepositoryBase, ITableRepository {

        /// <summary>
        /// One mapper instance serves every call on this repository.
        /// </summary>
        private TableMapper mapper = new TableMapper();
        /// <summary>
        /// Null until the first GetAll call fills it; from then on it is returned as is.
        /// </summary>
        private IReadOnlyCollection<ITable> allTables = null;

        public TableRepository(DataModelContainer dataModelContainer) : base(dataModelContainer) {
        }

        public IReadOnlyCollection<ITable> GetAll() {
            // Because the first result is kept, later changes to the container are not seen by
            // GetAll, though the scoped lookups still read the container afresh.
            if (allTables != null)
                return allTables;

            List<ITable> tableList = new List<ITable>();

            foreach (Framework framework in ModelContainer.ReportingRequirements.Frameworks) {
                foreach (Taxonomy taxonomy in framework.Taxonomies) {
                    tableList.AddRange(this.GetDTOList(taxonomy.Tables, framework, taxonomy));
                }
            }
            // The read-only wrapper is stored so that later calls return this same instance.
            allTables = tableList.AsReadOnly();

            return allTables;
        }

        /// <summary>
        /// The lookups run framework, then taxonomy, then table, because each one searches inside
        /// the previous result.
        /// </summary>
        public ITable GetByCode(FraTaxCode code) {

            Framework dpmFramework = dpmHelper.GetFramework(code.FrameworkCode, code.FrameworkOwner, code.FrameworkRelease, ModelContainer.ReportingRequirements);
            Taxonomy dpmTaxonomy = dpmHelper.GetTaxonomy(code.TaxonomyCode, code.TaxonomyOwner, code.TaxonomyRelease, dpmFramework);
            Table dpmTable = dpmHelper.GetTable(code.ConceptCode, code.ConceptOwner, code.Release, dpmTaxonomy);
            return mapper.Map(dpmFramework, dpmTaxonomy, dpmTable);
        }

        /// <summary>
        /// Maps the taxonomy's Tables collection; GetRootTaxonomyTables reads RootTables from the
        /// same taxonomy instead.
        /// </summary>
        public IReadOnlyCollection<ITable> GetTaxonomyTables(FraCode taxonomyCode) {
            Framework dpmFramework = dpmHelper.GetFramework(taxonomyCode.FrameworkCode, taxonomyCode.FrameworkOwner, taxonomyCode.FrameworkRelease, ModelContainer.ReportingRequirements);
            Taxonomy dpmTaxonomy = dpmHelper.GetTaxonomy(taxonomyCode.ConceptCode, taxonomyCode.ConceptOwner, taxonomyCode.Release, dpmFramework);
            return GetDTOList(dpmTaxonomy.Tables, dpmFramework, dpmTaxonomy);
        }

        /// <summary>
        /// Maps the module's Tables collection; GetRootModuleTables uses RootTables from the same
        /// module.
        /// </summary>
        public IReadOnlyCollection<ITable> GetModuleTables(FraTaxCode moduleCode) {
            Framework dpmFramework = dpmHelper.GetFramework(moduleCode.FrameworkCode, moduleCode.FrameworkOwner, moduleCode.FrameworkRelease, ModelContainer.ReportingRequirements);
            Taxonomy dpmTaxonomy = dpmHelper.GetTaxonomy(moduleCode.TaxonomyCode, moduleCode.TaxonomyOwner, moduleCode.TaxonomyRelease, dpmFramework);
            Module dpmModule = dpmHelper.GetModule(moduleCode.ConceptCode, moduleCode.ConceptOwner, moduleCode.Release, dpmTaxonomy);
            return GetDTOList(dpmModule.Tables, dpmFramework, dpmTaxonomy);
        }

        /// <summary>
        /// Only the tables listed on this group are returned; tables under its child groups are not
        /// gathered, since GetDTOList does not recurse.
        /// </summary>
        public IReadOnlyCollection<ITable> GetTableGroupTables(FraTaxCode tableGroupCode) {
            Framework dpmFramework = dpmHelper.GetFramework(tableGroupCode.FrameworkCode, tableGroupCode.FrameworkOwner, tableGroupCode.FrameworkRelease, ModelContainer.ReportingRequirements);
            Taxonomy dpmTaxonomy = dpmHelper.GetTaxonomy(tableGroupCode.TaxonomyCode, tableGroupCode.TaxonomyOwner, tableGroupCode.TaxonomyRelease, dpmFramework);
            TableGroup dpmTableGroup = dpmHelper.GetTableGroup(tableGroupCode.ConceptCode, tableGroupCode.ConceptOwner, tableGroupCode.Release, dpmTaxonomy);
            return GetDTOList(dpmTableGroup.Tables, dpmFramework, dpmTaxonomy);
        }

        /// <summary>
        /// Maps one table to one DTO, in input order, all sharing the same framework and taxonomy;
        /// an empty input gives an empty list.
        /// </summary>
        private IReadOnlyCollection<ITable> GetDTOList(IEnumerable<Table> tableList, Framework framework, Taxonomy taxonomy) {
            List<ITable> retval = new List<ITable>();

            foreach (Table table in tableList) {
                retval.Add(mapper.Map(framework, taxonomy, table));
            }

            return retval.AsReadOnly();
        }

        /// <summary>
        /// Same resolution as GetModuleTables, but reads the module's RootTables rather than
        /// Tables.
        /// </summary>
        public IReadOnlyCollection<ITable> GetRootModuleTables(FraTaxCode moduleCode) {
            Framework dpmFramework = dpmHelper.GetFramework(moduleCode.FrameworkCode, moduleCode.FrameworkOwner, moduleCode.FrameworkRelease, ModelContainer.ReportingRequirements);
            Taxonomy dpmTaxonomy = dpmHelper.GetTaxonomy(moduleCode.TaxonomyCode, moduleCode.TaxonomyOwner, moduleCode.TaxonomyRelease, dpmFramework);
            Module dpmModule = dpmHelper.GetModule(moduleCode.ConceptCode, moduleCode.ConceptOwner, moduleCode.Release, dpmTaxonomy);
            return GetDTOList(dpmModule.RootTables, dpmFramework, dpmTaxonomy);
        }

        /// <summary>
        /// A FraCode names the taxonomy through its Concept fields and the framework through its
        /// Framework fields.
        /// </summary>
        public IReadOnlyCollection<ITable> GetRootTaxonomyTables(FraCode taxonomyCode) {
            Framework dpmFramework = dpmHelper.GetFramework(taxonomyCode.FrameworkCode, taxonomyCode.FrameworkOwner, taxonomyCode.FrameworkRelease, ModelContainer.ReportingRequirements);
            Taxonomy dpmTaxonomy = dpmHelper.GetTaxonomy(taxonomyCode.ConceptCode, taxonomyCode.ConceptOwner, taxonomyCode.Release, dpmFramework);
            return GetDTOList(dpmTaxonomy.RootTables, dpmFramework, dpmTaxonomy);
        }
    }
}

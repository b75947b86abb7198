/*
 * Builds read-only lists of table group DTOs from the reporting requirements held by the model
 * container. Each lookup resolves a framework, then a taxonomy inside it, then a table group or
 * module where needed, through the dpmHelper inherited from the base class. The resolved groups go
 * to TableGroupMapper together with the owning framework's code, owner and release and the
 * taxonomy's code, version, owner and release. GetAll flattens nested groups to every depth, while
 * the child and root lookups return one level only, through GetDTOList's onlyRoot flag.
 */
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.OLDDPM.Model;
using System.Collections.Generic;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Repository {
    public class TableGroupRepository : RepositoryBase, ITableGroupRepository {

        /// <summary>
        /// One mapper instance serves every call on this repository.
        /// </summary>
        private TableGroupMapper mapper = new TableGroupMapper();
        private IReadOnlyCollection<ITableGroup> allTableGroups = null;

        public TableGroupRepository(DataModelContainer dataModelContainer) : base(dataModelContainer) {
        }

        public IReadOnlyCollection<ITableGroup> GetAll() {
            if (allTableGroups != null)
                return allTableGroups;

            List<ITableGroup> tableGroupList = new List<ITableGroup>();

            // Output order is frameworks in container order, then taxonomies within each
            // framework, then each taxonomy's groups in depth-first order.
            foreach (Framework framework in ModelContainer.ReportingRequirements.Frameworks) {
                foreach (Taxonomy taxonomy in framework.Taxonomies) {
                    // onlyRoot is left at its default of false here, so groups nested under the
                    // taxonomy's groups are included too.
                    tableGroupList.AddRange(this.GetDTOList(taxonomy.TableGroups, framework, taxonomy));
                }
            }
            return tableGroupList.AsReadOnly();
        }

        /// <summary>
        /// The three lookups run in this order because each one searches inside the result of the
        /// one before. The mapper gets the framework and taxonomy identifiers from the resolved
        /// objects, not from the group.
        /// </summary>
        public ITableGroup GetByCode(FraTaxCode code) {
            Framework dpmFramework = dpmHelper.GetFramework(code.FrameworkCode, code.FrameworkOwner, code.FrameworkRelease, ModelContainer.ReportingRequirements);
            Taxonomy dpmTaxonomy = dpmHelper.GetTaxonomy(code.TaxonomyCode, code.TaxonomyOwner, code.TaxonomyRelease, dpmFramework);
            TableGroup dpmTableGroup = dpmHelper.GetTableGroup(code.ConceptCode, code.ConceptOwner, code.Release, dpmTaxonomy);
            return mapper.Map(dpmTableGroup, dpmFramework.Code, dpmFramework.Owner.Code, dpmFramework.Release, dpmTaxonomy.Code, dpmTaxonomy.Version, dpmTaxonomy.Owner.Code, dpmTaxonomy.Release);
        }

        /// <summary>
        /// Returns the direct children of the named group only: the group itself is left out, and
        /// grandchildren are skipped because onlyRoot is true.
        /// </summary>
        public IReadOnlyCollection<ITableGroup> GetChildTableGroups(FraTaxCode tableGroupCode) {

            Framework dpmFramework = dpmHelper.GetFramework(tableGroupCode.FrameworkCode, tableGroupCode.FrameworkOwner, tableGroupCode.FrameworkRelease, ModelContainer.ReportingRequirements);
            Taxonomy dpmTaxonomy = dpmHelper.GetTaxonomy(tableGroupCode.TaxonomyCode, tableGroupCode.TaxonomyOwner, tableGroupCode.TaxonomyRelease, dpmFramework);
            TableGroup dpmTableGroup = dpmHelper.GetTableGroup(tableGroupCode.ConceptCode, tableGroupCode.ConceptOwner, tableGroupCode.Release, dpmTaxonomy);

            return this.GetDTOList(dpmTableGroup.TableGroups, dpmFramework, dpmTaxonomy, true);
        }

        /// <summary>
        /// Same resolution as the group lookups, except the last step finds a module; only the
        /// groups listed directly on that module are mapped, with no nested ones.
        /// </summary>
        public IReadOnlyCollection<ITableGroup> GetRootModuleTableGroups(FraTaxCode moduleCode) {
            Framework dpmFramework = dpmHelper.GetFramework(moduleCode.FrameworkCode, moduleCode.FrameworkOwner, moduleCode.FrameworkRelease, ModelContainer.ReportingRequirements);
            Taxonomy dpmTaxonomy = dpmHelper.GetTaxonomy(moduleCode.TaxonomyCode, moduleCode.TaxonomyOwner, moduleCode.TaxonomyRelease, dpmFramework);
            Module dpmModule = dpmHelper.GetModule(moduleCode.ConceptCode, moduleCode.ConceptOwner, moduleCode.Release, dpmTaxonomy);
            return this.GetDTOList(dpmModule.TableGroups, dpmFramework, dpmTaxonomy, true);
        }

        /// <summary>
        /// A FraCode names the taxonomy through its Concept fields and the framework through its
        /// Framework fields, so there is no third lookup.
        /// </summary>
        public IReadOnlyCollection<ITableGroup> GetRootTaxonomyTableGroups(FraCode taxonomyCode) {
            Framework dpmFramework = dpmHelper.GetFramework(taxonomyCode.FrameworkCode, taxonomyCode.FrameworkOwner, taxonomyCode.FrameworkRelease, ModelContainer.ReportingRequirements);
            Taxonomy dpmTaxonomy = dpmHelper.GetTaxonomy(taxonomyCode.ConceptCode, taxonomyCode.ConceptOwner, taxonomyCode.Release, dpmFramework);
            return this.GetDTOList(dpmTaxonomy.TableGroups, dpmFramework, dpmTaxonomy, true);
        }

        /// <summary>
        /// Maps each group and, unless onlyRoot is set, recurses into its TableGroups straight
        /// after it, so a parent always comes before its descendants. Example: groups A (children
        /// A1 and A2) and B give A, A1, A2, B, or just A and B when onlyRoot is true. The recursive
        /// call passes false, so once flattening starts it reaches every depth. An empty input
        /// gives an empty list.
        /// </summary>
        private IReadOnlyCollection<ITableGroup> GetDTOList(IEnumerable<TableGroup> tableGroupList, Framework framework, Taxonomy taxonomy, bool onlyRoot = false) {
            List<ITableGroup> retval = new List<ITableGroup>();

            foreach (TableGroup tableGroup in tableGroupList) {
                retval.Add(mapper.Map(tableGroup, framework.Code, framework.Owner.Code, framework.Release, taxonomy.Code, taxonomy.Version, taxonomy.Owner.Code, taxonomy.Release));
                if (!onlyRoot) {
                    retval.AddRange(GetDTOList(tableGroup.TableGroups, framework, taxonomy, false));
                }
            }

            return retval.AsReadOnly();
        }
    }
}

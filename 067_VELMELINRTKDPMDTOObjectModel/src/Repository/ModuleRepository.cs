/*
 * Builds module DTOs from the reporting requirements, where frameworks contain taxonomies and
 * taxonomies contain modules. Each DTO carries its framework's code, owner code and release, and
 * its taxonomy's code, version, owner code and release. GetAll flattens the whole nesting once and
 * caches it, and GetByCode searches that cache. GetTaxonomyModules resolves one framework and then
 * one taxonomy through the helper and maps that taxonomy's modules afresh on each call.
 */
using VELMELIN.OLDDPM.Model;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Exceptions;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Helper;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper;
using VELMELIN.RTK.DPM.DTO.Repository;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Repository
{
    public class ModuleRepository : RepositoryBase, IModuleRepository
    {
        private ModuleMapper mapper = new ModuleMapper();

        public ModuleRepository(DataModelContainer dataModelContainer) : base(dataModelContainer) { }

        /// <summary>
        /// Null until the first GetAll call; afterwards the same list is returned.
        /// </summary>
        private IReadOnlyCollection<IModule> allModules = null;

        /// <summary>
        /// Gets all modules
        /// </summary>
        /// <returns>The modules</returns>
        public IReadOnlyCollection<IModule> GetAll()
        {
            if (allModules != null) return allModules;
            var retValue = new List<IModule>();
            // The order is frameworks in container order, then each framework's taxonomies, then
            // each taxonomy's modules.
            foreach (var framework in ModelContainer.ReportingRequirements.Frameworks)
                foreach (var taxonomy in framework.Taxonomies)
                    foreach (var module in taxonomy.Modules)
                        retValue.Add(mapper.Map(module, framework.Code, framework.Owner.Code, framework.Release, taxonomy.Code, taxonomy.Version, taxonomy.Owner.Code, taxonomy.Release));
            allModules = retValue.AsReadOnly();
            return allModules;
        }

        /// <summary>
        /// Gets the module by code
        /// </summary>
        /// <param name="code">the module code</param>
        /// <returns>The module</returns>
        public IModule GetByCode(FraTaxCode code)
        {
            var retValue = GetAll().SingleOrDefault(x => x.Code == code);
            // Zero matches throw ModuleNotFoundException; more than one match makes
            // SingleOrDefault throw InvalidOperationException.
            if (retValue == null) throw new ModuleNotFoundException();
            return retValue;
        }

        public IReadOnlyCollection<IModule> GetTaxonomyModules(FraCode taxonomyCode)
        {
            // The framework is resolved first because the taxonomy is searched only inside it,
            // using the code's ConceptCode, ConceptOwner and Release.
            var framework = dpmHelper.GetFramework(taxonomyCode.FrameworkCode, taxonomyCode.FrameworkOwner, taxonomyCode.FrameworkRelease, ModelContainer.ReportingRequirements);
            var tax = dpmHelper.GetTaxonomy(taxonomyCode.ConceptCode, taxonomyCode.ConceptOwner, taxonomyCode.Release, framework);
            var retValue = new List<IModule>();
            foreach (var module in tax.Modules)
                retValue.Add(mapper.Map(module, framework.Code, framework.Owner.Code, framework.Release, tax.Code, tax.Version, tax.Owner.Code, tax.Release));
            return retValue.AsReadOnly();
        }

    }
}

/*
 * Builds read-only taxonomy DTOs from the frameworks in the model container, each mapped along
 * with its owning framework's code, owner code and release. GetAll maps every taxonomy of every
 * framework once and keeps the list for later calls. GetByCode searches the container directly and
 * throws its own not-found exceptions, while GetFrameworkTaxonomies resolves the framework through
 * the inherited dpmHelper and builds a new list each time.
 */
using System.Collections.Generic;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;
using System.Linq;
using VELMELIN.RTK.DPM.DTO.Exceptions;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper;
using VELMELIN.OLDDPM.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Repository {
    public class TaxonomyRepository : RepositoryBase, ITaxonomyRepository {

        /// <summary>
        /// Null until the first GetAll call fills it; later calls return the stored list even if
        /// the container changes.
        /// </summary>
        private IReadOnlyCollection<ITaxonomy> allTaxonomies;
        private TaxonomyMapper mapper = new TaxonomyMapper();

        public TaxonomyRepository(DataModelContainer dataModelContainer) : base(dataModelContainer) {}

        public IReadOnlyCollection<ITaxonomy> GetAll() {
            if (allTaxonomies != null)
                return allTaxonomies;

            List<ITaxonomy> taxonomyList = new List<ITaxonomy>();
            foreach (Framework framework in ModelContainer.ReportingRequirements.Frameworks) {
                foreach (Taxonomy taxonomy in framework.Taxonomies) {
                    // Order follows the container: frameworks first, then the taxonomies within
                    // each one.
                    taxonomyList.Add(mapper.Map(taxonomy, framework.Code, framework.Owner.Code, framework.Release));
                }
            }
            allTaxonomies = taxonomyList.AsReadOnly();
            return allTaxonomies;
        }

        public ITaxonomy GetByCode(FraCode code) {
            // Matches on code, owner and release. SingleOrDefault throws if
            // more than one framework matches.
            Framework dpmFramework = ModelContainer.ReportingRequirements.Frameworks.SingleOrDefault(x => x.Code == code.FrameworkCode && x.Owner.Code == code.FrameworkOwner && x.Release == code.FrameworkRelease);
            // A missing framework is reported before any taxonomy is searched, so the two
            // exceptions tell apart which level failed.
            if (dpmFramework == null)
                throw new FrameworkNotFoundException();
            // Same rule for the taxonomy: code, owner and release, and more than one match throws.
            Taxonomy dpmTaxonomy = dpmFramework.Taxonomies.SingleOrDefault(x => x.Code == code.ConceptCode && x.Owner.Code == code.ConceptOwner && x.Release == code.Release);
            // Only reached when the framework was found, so this exception means the framework
            // exists but has no such taxonomy.
            if (dpmTaxonomy == null)
                throw new TaxonomyNotFoundException();
            return mapper.Map(dpmTaxonomy, dpmFramework.Code, dpmFramework.Owner.Code, dpmFramework.Release);
        }

        /// <summary>
        /// Takes a plain Code because a framework is named by its own Concept fields alone. Its
        /// taxonomies are mapped in container order, and the result is not cached.
        /// </summary>
        public IReadOnlyCollection<ITaxonomy> GetFrameworkTaxonomies(Code frameworkCode) {
            Framework dpmFramework = dpmHelper.GetFramework(frameworkCode.ConceptCode, frameworkCode.ConceptOwner, frameworkCode.Release, ModelContainer.ReportingRequirements);
            List<ITaxonomy> taxonomies = new List<ITaxonomy>();
            foreach (Taxonomy dpmTaxonomy in dpmFramework.Taxonomies)
                taxonomies.Add(mapper.Map(dpmTaxonomy, dpmFramework.Code, dpmFramework.Owner.Code, dpmFramework.Release));
            return taxonomies.AsReadOnly();
        }
    }
}

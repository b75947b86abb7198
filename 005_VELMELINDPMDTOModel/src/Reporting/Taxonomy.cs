/*
 * Converts a model taxonomy into an immutable transfer object holding its code, the codes of its
 * modules, and its publication date, technical standard and version. The model-based constructor
 * needs the framework to qualify the taxonomy and module codes, and takes the version from the
 * model's code rather than from a separate field.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Model.Concepts;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using M = VELMELIN.DPM.Model.Reporting;

namespace VELMELIN.DPM.DTO.Model.Reporting
{
    public sealed class Taxonomy
        : CodedConcept<TaxonomyCode>, ITaxonomy
    {
        #region Constructors

        public Taxonomy(M::ITaxonomy taxonomy,
                        M::IFramework framework)
            : this(new TaxonomyCode(taxonomy, framework), // taxonomyCode
                   from x in taxonomy.Modules select new ModuleCode(x, taxonomy, framework), // moduleCodes
                   taxonomy.PublicationDate, // publicationDate
                   taxonomy.TechnicalStandard, // technicalStandard
                   taxonomy.Code.Version, // version
                   taxonomy) { }
            
        public Taxonomy(TaxonomyCode taxonomyCode,
                        IEnumerable<ModuleCode> moduleCodes,
                        DateTime? publicationDate,
                        string technicalStandard,
                        string version,
                        M::ITaxonomy taxonomy)
            : base(taxonomyCode, taxonomy)
        {
            // The module query runs here; each module code is built in this taxonomy and
            // framework.
            ModuleCodes = moduleCodes.ToImmutableHashSet();
            // Nullable, so a taxonomy without a publication date keeps null.
            PublicationDate = publicationDate;
            TechnicalStandard = technicalStandard;
            Version = version;
        }

        #endregion Constructors

        #region Properties

        public IEnumerable<ModuleCode> ModuleCodes { get; }

        public DateTime? PublicationDate { get; }

        public string TechnicalStandard { get; }

        public string Version { get; }

        public TaxonomyCode TaxonomyCode => StronglyTypedCode;

        #endregion Properties

    }
}

/*
 * Builds an immutable transfer object for a reporting framework from a model framework, keeping
 * its code and the codes of its taxonomies rather than the taxonomy objects. The model-based
 * constructor derives every code and hands off to the explicit one, which freezes the codes into a
 * set.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Model.Concepts;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using M = VELMELIN.DPM.Model.Reporting;

namespace VELMELIN.DPM.DTO.Model.Reporting
{
    public sealed class Framework
        : CodedConcept<FrameworkCode>, IFramework
    {
        #region Constructors

        public Framework(M::IFramework framework)
            : this(new FrameworkCode(framework), // stronglyTypedCode
                   from x in framework.Taxonomies select new TaxonomyCode(x, framework), // taxonomyCodes
                   framework) { }
            
        public Framework(FrameworkCode frameworkCode,
                         IEnumerable<TaxonomyCode> taxonomyCodes,
                         M::IFramework framework)
            : base(frameworkCode, framework)
        {
            // The deferred taxonomy query is enumerated here, once; repeated codes collapse to one
            // entry and source order is not kept.
            TaxonomyCodes = taxonomyCodes.ToImmutableHashSet();
        }

        #endregion Constructors

        #region Properties

        public IEnumerable<TaxonomyCode> TaxonomyCodes { get; }

        public FrameworkCode FrameworkCode => StronglyTypedCode;

        #endregion Properties

    }
}

/*
 * Extends the V1 context resolver so that explicit elements on dimensions listed by the
 * special-dimensions provider are built as SpecialExplicitContextElement. The V2 ETL later uses
 * these elements to discard datapoint addresses whose members do not match. All other dimensions
 * fall through to the base behaviour.
 */
using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V2.Mapping;
using VELMELIN.Particles.ImportExport.XBRL.Import.Helpers;
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;
using VELMELIN.Particles.ImportExport.XBRL.Model.Utilities;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V2
{
    public class ContextResolver : V1.ContextResolver
    {
        #region Fields

        private readonly IEnumerable<QName> _specialDimensions;
        private readonly IHashCodeUtility _hashCodeUtility;

        #endregion

        #region Constructors

        public ContextResolver(IHashCodeUtility hashCodeUtility, IValueConverter valueConverter, IDtoQnameMapper<IDomain> domainQnameMapper, IDtoQnameMapper<IDimension> dimensionQnameMapper, IDtoQnameMapper<IMember> memberQnameMapper, ISpecialDimensionsProvider specialDimensionsProvider) : base(hashCodeUtility, valueConverter, domainQnameMapper, dimensionQnameMapper, memberQnameMapper)
        {
            // The special dimension QNames are captured once, at construction, as a hash set, so
            // Contains is a hash lookup.
            _specialDimensions = specialDimensionsProvider.GetSpecialDimensions().Select(x => x.QName).ToHashSet();
            _hashCodeUtility = hashCodeUtility;
        }

        #endregion

        #region ContextResolverBase implementation

        /// <summary>
        /// A special dimension, such as one returned by the provider, yields the special element
        /// type. Any other QName is built by the base resolver.
        /// </summary>
        protected override ExplicitContext GetExplicitContext(QName dimensionQname, QName memberQname)
        {
            return _specialDimensions.Contains(dimensionQname) ? new SpecialExplicitContextElement(dimensionQname, memberQname, _hashCodeUtility) : base.GetExplicitContext(dimensionQname, memberQname);
        }

        #endregion
    }
}

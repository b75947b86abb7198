/*
 * Splits an XBRL context into two contexts for a given DDS structure. The implicit part holds
 * every typed element, plus the explicit elements whose dimension is the explicit dimension of a
 * semi-open axis among the structure's context columns. The explicit part holds all remaining
 * elements. Results are cached per structure and then per context UID, so repeated calls for the
 * same pair return the same SplittedContext instance.
 */
using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;
using VELMELIN.Particles.ImportExport.XBRL.Model.Utilities;
using System.Numerics;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls
{
    public sealed class ContextSplitter : IContextSplitter
    {
        #region Fields

        private readonly IDimensionRepository _dimensionRepository;
        private readonly IHashCodeUtility _hashCodeUtility;
        /// <summary>
        /// Two-level cache keyed by structure, then by context UID; this class only ever adds
        /// entries to it.
        /// </summary>
        private readonly Dictionary<IDdsStructure, Dictionary<BigInteger, SplittedContext>> _cache;

        #endregion

        #region Constructors

        public ContextSplitter(IDimensionRepository dimensionRepository, IHashCodeUtility hashCodeUtility)
        {
            _cache = new Dictionary<IDdsStructure, Dictionary<BigInteger, SplittedContext>>();
            _dimensionRepository = dimensionRepository;
            _hashCodeUtility = hashCodeUtility;
        }

        #endregion

        #region IContextSplitter implementation

        public SplittedContext Split(Context context, IDdsStructure ddsStructure)
        {
            if (!_cache.ContainsKey(ddsStructure))
                _cache.Add(ddsStructure, new Dictionary<BigInteger, SplittedContext>());

            var matchingCaches = _cache[ddsStructure];

            if (!matchingCaches.ContainsKey(context.UID))
            {
                IEnumerable<TypedContext> typedContexts = context.Elements.OfType<TypedContext>();
                // Built only on a cache miss, and it calls the dimension repository once for each
                // semi-open context column.
                HashSet<QName> semiOpenAxesDimensions = ddsStructure.ContextColumns.Select(x => x.Axis).OfType<ISemiOpenAxis>().Select(x => x.SemiOpenCategorisation.ExplicitDimensionCode).Select(x => _dimensionRepository.GetByCode(x)).Select(x => x.QName).ToHashSet();
                IEnumerable<ExplicitContext> explicitContexts = context.Elements.OfType<ExplicitContext>().Where(x => semiOpenAxesDimensions.Contains(x.DimensionQName));

                Context implicitContext = new(typedContexts.Cast<ContextElement>().Concat(explicitContexts), _hashCodeUtility);
                // Except applies set semantics, so duplicate elements collapse and anything equal
                // to an implicit element is left out.
                Context explicitContext = new(context.Elements.Except(implicitContext.Elements), _hashCodeUtility);
                
                matchingCaches.Add(context.UID, new SplittedContext(implicitContext, explicitContext));
            }

            return matchingCaches[context.UID];
        }

        #endregion
    }
}

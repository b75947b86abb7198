/*
 * Wraps a typed dimension in a TypedCategorisation without running any query of its own. The only
 * work is one lookup through the injected typed-dimension extractor.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Model.Dictionary.Dimensions;
using VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations;
using VELMELIN.DPM.Model.Dictionary.Domains;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;
using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Dimensions.Categorisations
{
    public sealed class TypedCategorisationExtractor :
        IModelExtractor<(int xAxisOrdinateId, int typedDimensionId), ITypedCategorisation>
    {
        private readonly IModelExtractor<int, ITypedDimension> _typedDimensionExtractor;
        private readonly ILogger<TypedCategorisationExtractor> _logger;

        public TypedCategorisationExtractor(ILogger<TypedCategorisationExtractor> logger,
            IModelExtractor<int, ITypedDimension> typedDimensionExtractor)
        {
            _logger = logger;
            _typedDimensionExtractor = typedDimensionExtractor;
        }


        /// <summary>
        /// Only typedDimensionId is used; xAxisOrdinateId shows up only in the debug log, through
        /// the whole id tuple.
        /// </summary>
        public ITypedCategorisation GetMappedObject((int xAxisOrdinateId, int typedDimensionId) id)
        {
            // The IsEnabled check avoids formatting the tuple into the message when debug logging
            // is off.
            if (_logger.IsEnabled(LogLevel.Debug))
            {
                _logger.LogDebug("Mapping Typed Categorisation with ID {id} to metric domain.", id);
            }

            return new TypedCategorisation(_typedDimensionExtractor.GetMappedObject(id.typedDimensionId));
        }
    }
}

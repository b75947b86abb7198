/*
 * Collects facts and keeps only one fact per metric and context id pair. The first fact added for
 * a pair is stored. A later fact for the same pair is dropped, and a warning naming both facts is
 * logged only if its value differs.
 */
using VELMELIN.Particles.ImportExport.XBRL.Common;
using VELMELIN.Particles.ImportExport.XBRL.Model.Facts;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.Particles.ImportExport.XBRL.Export
{
    public sealed class FactFactory : IFactFactory
    {
        private readonly ILogger _logger;
        private readonly FactProvider _factProvider;
        /// <summary>
        /// Maps each metric to the context ids already stored for it, so duplicates are found
        /// without scanning the provider.
        /// </summary>
        private readonly Dictionary<string, HashSet<string>> _metricContextMapping;

        public FactFactory(ILogger<FactFactory> logger)
        {
            _logger = logger;
            _factProvider = new FactProvider();
            _metricContextMapping = new Dictionary<string, HashSet<string>>();
        }

        public IFactProvider FactProvider => _factProvider;

        public void AddFact(FactBase fact)
        {
            if (_metricContextMapping.ContainsKey(fact.Metric) && _metricContextMapping[fact.Metric].Contains(fact.ContextId))
            {
                // Single depends on the mapping and the provider staying in step: every pair in
                // the mapping has exactly one stored fact.
                var existingFact = _factProvider.Facts.Single(x => (x.Metric == fact.Metric) && (x.ContextId == fact.ContextId));

                // The static Equals also handles null values on either side.
                if (!Equals(existingFact.Value, fact.Value))
                {
                    if (_logger.IsEnabled(LogLevel.Warning))
                        _logger.LogWarning("Duplicated data point with different value. Original fact is {originalFact}, duplicated fact is {duplicatedFact}.", existingFact, fact);
                }
            }
            else
            {
                _factProvider.Add(fact);

                if (_metricContextMapping.ContainsKey(fact.Metric))
                    _metricContextMapping[fact.Metric].Add(fact.ContextId);
                else
                    _metricContextMapping.Add(fact.Metric, new HashSet<string> { fact.ContextId });
            }
        }
    }
}

using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains.Members;
using VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations;
using Microsoft.Extensions.Logging;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Dimensions.Categorisations;

/// <summary>
/// Metric categorisation extrator
/// </summary>
public sealed class MetricCategorisationExtractor : IModelExtractor<int, IMetricCategorisation>
{
    /// <summary>
    /// To log what happens
    /// </summary>
    private readonly ILogger<MetricCategorisationExtractor> _logger;
    
    /// <summary>
    /// To extract the proper metric
    /// </summary>
    private readonly IDomainBasedMetricExtractor _metricExtractor;

    /// <summary>
    /// Initializes an instance of <see cref="MetricCategorisationExtractor"/>.
    /// </summary>
    /// <param name="logger">To log what happens.</param>
    /// <param name="metricExtractor">Metric member extractor</param>
    public MetricCategorisationExtractor(ILogger<MetricCategorisationExtractor> logger, IDomainBasedMetricExtractor metricExtractor)
    {
        // This extractor runs no query of its own; it only wraps what the metric extractor
        // returns.
        _logger = logger;
        _metricExtractor = metricExtractor;
    }

    /// <inheritdoc/>
    public IMetricCategorisation GetMappedObject(int id)
    {
        // The check avoids building the log call when debug logging is off.
        if (_logger.IsEnabled(LogLevel.Debug))
        {
            _logger.LogDebug("Mapping Metric Categorisation with metric of ID {id}", id);
        }
        // The ID is passed straight through to the metric extractor, so whatever that extractor
        // does with an unknown ID shows up here unchanged.
        return new MetricCategorisation(_metricExtractor.GetMappedObject(id));
    }
}

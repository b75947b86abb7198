/*
 * Immutable categorisation holding just a metric; printing it delegates to the metric's own
 * ToString, so Metric must be non-null at that point.
 */
using VELMELIN.DPM.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations;

public sealed class MetricCategorisation : ExternalPropertiesProvider
	, IMetricCategorisation
{
	public MetricCategorisation(IMetric metric)
	{
		Metric = metric;
	}

	public IMetric Metric { get; }

	public override string ToString()
	{
		return Metric.ToString();
	}
}

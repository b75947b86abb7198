/*
 * Categorisation by a metric alone, with no dimension attached.
 */
using VELMELIN.DPM.Model.Dictionary.Domains.Members;

namespace VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations;

public interface IMetricCategorisation : ICategorisation
{
	IMetric Metric { get; }
}

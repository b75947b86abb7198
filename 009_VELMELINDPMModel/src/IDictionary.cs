/*
 * Dictionary contents: dimensions, domains and owners as sequences, plus the single metric domain
 * exposed on its own.
 */
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Dictionary.Dimensions;
using VELMELIN.DPM.Model.Dictionary.Domains;

namespace VELMELIN.DPM.Model;

public interface IDictionary
{
	IEnumerable<IDimension> Dimensions { get; }
	IEnumerable<IDomain> Domains { get; }
	IMetricDomain MetricDomain { get; }
	IEnumerable<IOwner> Owners { get; }
}

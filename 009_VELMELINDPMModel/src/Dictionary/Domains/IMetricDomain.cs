/*
 * Domain of metrics, redeclaring Members and DefaultMember so they return metrics.
 */
using VELMELIN.DPM.Model.Dictionary.Domains.Members;

namespace VELMELIN.DPM.Model.Dictionary.Domains;

public interface IMetricDomain : IExplicitDomain
{
	IEnumerable<IMetric> Members { get; }
	new IMetric DefaultMember { get; }
}

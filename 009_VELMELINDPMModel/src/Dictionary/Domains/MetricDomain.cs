/*
 * Explicit domain of metrics; it passes null as the default member to GenericExplicitDomain, so
 * DefaultMember here is null.
 */
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;

namespace VELMELIN.DPM.Model.Dictionary.Domains;

/// <summary>
/// Corresponds to a metric domain.
/// </summary>
public sealed class MetricDomain(
    IEnumerable<IHierarchy> hierarchies,
    IEnumerable<IMetric> members,
    IConcept<QName> concept) : GenericExplicitDomain<IMetric>(hierarchies, members, null, concept), IMetricDomain
{
    /// <summary>
    /// Exposes the metrics as plain members; IEnumerable covariance lets IMetric items pass as
    /// IMember.
    /// </summary>
    IEnumerable<IMember> IExplicitDomain.Members => Members;

    /// <summary>
    /// The ! only silences the nullable warning, so this returns null.
    /// </summary>
    IMember IExplicitDomain.DefaultMember => DefaultMember!;
}

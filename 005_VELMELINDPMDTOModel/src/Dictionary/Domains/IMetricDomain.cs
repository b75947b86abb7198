using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Domains;

/// <summary>
/// An numeric <see cref="Domain"/> that can be used to determine the values of an <see cref="Enumerations.ExplicitMetric"/>.
/// </summary>
public interface IMetricDomain : IDomain
{
    /// <summary>
    /// The codes of the hierarchies associated with this domain.
    /// </summary>
    IEnumerable<HierarchyCode> HierarchyCodes { get; }

    /// <summary>
    /// The codes of the <see cref="Enumerations.ExplicitMetric"/>s that are associated with this domain.
    /// </summary>
    IEnumerable<MemberCode> MemberCodes { get; }
}

using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Domains;

/// <summary>
/// An <see cref="Domain"/> that is defined as a set of <see cref="Enumerations.ExplicitMetric"/> and is used to describe <see cref="Dimensions.ExplicitDimension"/>.
/// <br/>
/// Each <see cref="Dimensions.Dimension"/> in the data dictionary has a domain. The relationship between <see cref="Domain"/>s and <see cref="Dimensions.Dimension"/>s are such that a <see cref="Dimensions.Dimension"/> can have only one <see cref="Domain"/> and a <see cref="Domain"/> can have multiple <see cref="Dimensions.Dimension"/>s
/// </summary>
public interface IExplicitDomain : IDomain
{
    /// <summary>
    /// The codes of the hierarchies associated with this domain.
    /// </summary>
    IEnumerable<HierarchyCode> HierarchyCodes { get; }

    /// <summary>
    /// The codes of the <see cref="Enumerations.ExplicitMetric"/>s that are associated with this domain.
    /// </summary>
    IEnumerable<MemberCode> MemberCodes { get; }
    
    /// <summary>
    /// The code of the default member of this domain, if exists.
    /// </summary>
    MemberCode? DefaultMemberCode { get; }
}

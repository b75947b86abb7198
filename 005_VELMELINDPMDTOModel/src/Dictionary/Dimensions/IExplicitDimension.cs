using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Concepts;

// ReSharper disable IdentifierTypo

namespace VELMELIN.DPM.DTO.Model.Dictionary.Dimensions;

/// <summary>
/// A dimensional concept that represents a special kind of <see cref="Domain"/> which is defined as a set of <see cref="Metric"/> and is used to specify a dimensional <see cref="Row"/>, <see cref="Column"/> or <see cref="Sheet"/> of a <see cref="Table"/>.
/// <br/>
/// A <see cref="Dimension"/> and its related <see cref="Domain"/> have the same identifier.
/// </summary>
public interface IExplicitDimension : IDimension, IConcept, IDimensionCodeProvider, IQNameProvider
{
    /// <summary>
    /// The code of the default member of this dimension, if exists.
    /// </summary>
    MemberCode? DefaultMemberCode { get; }

    /// <summary>
    /// The codes of the hierarchies associated with this dimension.
    /// </summary>
    IEnumerable<HierarchyCode> HierarchyCodes { get; }
}

using VELMELIN.Commons;
using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains;
using VELMELIN.DPM.DTO.Model.Concepts;

// ReSharper disable IdentifierTypo

namespace VELMELIN.DPM.DTO.Model.Dictionary.Domains;

/// <summary>
/// A <see cref="Domain"/> that is defined as a set of <see cref="Metric"/> and is used to describe <see cref="Dimensions.Dimension"/>.
/// <br/>
/// Each <see cref="Dimensions.Dimension"/> in the data dictionary has a domain. The relationship between <see cref="Domain"/>s and <see cref="Dimensions.Dimension"/>s are such that a <see cref="Dimensions.Dimension"/> can have only one <see cref="Domain"/> and a <see cref="Domain"/> can have multiple <see cref="Dimensions.Dimension"/>s
/// </summary>
public interface IDomain : IConcept, IQNameProvider, IDomainCodeProvider
{
    /// <summary>
    /// The data type of the <see cref="Domain"/>.
    /// <br/>
    /// A <see cref="Domain"/> has only one <see cref="DataType"/>.
    /// </summary>
    DataType DataType { get; }
}

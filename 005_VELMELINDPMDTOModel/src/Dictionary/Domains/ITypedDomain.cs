using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Domains;

/// <summary>
/// A numeric <see cref="Domain"/> where there are no <see cref="Enumerations.ExplicitMetric"/>. 
/// <br/>
/// It is concerned by <see cref="Dimensions.TypedDimension"/> that are identified by Integer, Decimal or Monetary data type.
/// </summary>
public interface ITypedDomain : IDomain
{
    /// <summary>
    /// Determines if the <see cref="Domain"/> is nillable or not.
    /// </summary>
    bool IsNillable { get; }
}

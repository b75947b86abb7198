using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions.Categorisations;

namespace VELMELIN.DPM.DTO.Model.Reporting.Tables;

/// <summary>
/// Represents an open <see cref="Axis"/>.
/// </summary>
public interface IOpenAxis : IOptionalAxis
{
    /// <summary>
    /// The <see cref="ITypedCategorisation"/> of this axis.
    /// </summary>
    ITypedCategorisation TypedCategorisation { get; }

    /// <summary>
    /// The code of <see cref="Ordinate" />.
    /// </summary>
    OrdinateCode OrdinateCode { get; }
}

using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions.Categorisations;

namespace VELMELIN.DPM.DTO.Model.Reporting.Tables;

/// <summary>
/// Represents a semi open <see cref="Axis" />.
/// </summary>
public interface ISemiOpenAxis : IOptionalAxis
{
    /// <summary>
    /// The <see cref="ISemiOpenCategorisation"/> of this axis.
    /// </summary>
    ISemiOpenCategorisation SemiOpenCategorisation { get; }

    /// <summary>
    /// The code of <see cref="Ordinate" />.
    /// </summary>
    OrdinateCode OrdinateCode { get; }
}

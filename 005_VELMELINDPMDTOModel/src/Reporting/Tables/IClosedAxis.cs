using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;

namespace VELMELIN.DPM.DTO.Model.Reporting.Tables;

/// <summary>
/// Represents a closed <see cref="Axis" />.
/// </summary>
public interface IClosedAxis : IAxis
{
    /// <summary>
    /// A list of codes of <see cref="Ordinate" />(s).
    /// </summary>
    IEnumerable<OrdinateCode> OrdinateCodes { get; }
}

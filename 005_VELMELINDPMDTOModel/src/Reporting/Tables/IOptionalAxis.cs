namespace VELMELIN.DPM.DTO.Model.Reporting.Tables;

/// <summary>
/// An axis (of a <see cref="Table" />) that can have optional <see cref="Ordinate" />(s).
/// </summary>
public interface IOptionalAxis : IAxis
{
    /// <summary>
    /// Determines if the ordinates of an <see cref="Axis"/> are optional or not.
    /// </summary>
    bool IsOptional { get; }
}

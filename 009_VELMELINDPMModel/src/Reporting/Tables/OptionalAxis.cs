namespace VELMELIN.DPM.Model.Reporting.Tables;

/// <summary>
/// Corresponds to an optional axis.
/// </summary>
public abstract class OptionalAxis(IAxis axis, bool isOptional) : Axis(axis), IOptionalAxis
{
    /// <inheritdoc />
    public bool IsOptional { get; } = isOptional;
}

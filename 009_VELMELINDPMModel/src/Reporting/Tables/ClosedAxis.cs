using VELMELIN.DPM.Model.Concepts;

namespace VELMELIN.DPM.Model.Reporting.Tables;

/// <summary>
/// Corresponds to a closed axis.
/// </summary>
public sealed class ClosedAxis(IEnumerable<IOrdinate> ordinates, IAxis axis) : Axis(axis), IClosedAxis
{
    /// <inheritdoc />
    public IEnumerable<IOrdinate> Ordinates { get; } = ordinates;
}

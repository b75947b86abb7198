namespace VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;

/// <summary>
/// An interface to provide a axis code.
/// </summary>
public interface IAxisCodeProvider
{
    /// <summary>
    /// The code of a <see cref="Axis"/>.
    /// </summary>
    AxisCode AxisCode { get; }
}

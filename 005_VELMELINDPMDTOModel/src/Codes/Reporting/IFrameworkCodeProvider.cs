namespace VELMELIN.DPM.DTO.Model.Codes.Reporting;

/// <summary>
/// An interface to provide a framework code.
/// </summary>
public interface IFrameworkCodeProvider
{
    /// <summary>
    /// The code of a <see cref="Framework"/>.
    /// </summary>
    FrameworkCode FrameworkCode { get; }
}

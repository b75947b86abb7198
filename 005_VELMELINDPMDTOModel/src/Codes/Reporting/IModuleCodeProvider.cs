namespace VELMELIN.DPM.DTO.Model.Codes.Reporting;

/// <summary>
/// An interface to provide a module code.
/// </summary>
public interface IModuleCodeProvider
{
    /// <summary>
    /// The code of a <see cref="Module"/>.
    /// </summary>
    ModuleCode ModuleCode { get; }
}

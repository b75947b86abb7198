using VELMELIN.DPM.DTO.Model.Reporting.Tables;

namespace VELMELIN.Particles.Validation.Engine.Models;

/// <summary>
/// A validation rule of the container's validation database and the precompiled SQL that checks it.
/// </summary>
public interface IValidationRule
{
    string Code { get; }
    string ErrorMessage { get; }
    string Severity { get; }
    bool IsEnabled { get; }
    bool DefaultIsEnabled { get; }
    IEnumerable<ITable> Tables { get; }
    string Query { get; }
}

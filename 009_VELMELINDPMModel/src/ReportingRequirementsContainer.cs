using VELMELIN.DPM.Model.Reporting;

namespace VELMELIN.DPM.Model;

/// <summary>
/// Provides a container for the elements of the reporting requirements of a taxonomy content model.
/// </summary>
public sealed class ReportingRequirementsContainer(IEnumerable<IFramework> frameworks) : IReportingRequirements
{
    /// <inheritdoc />
    public IEnumerable<IFramework> Frameworks { get; } = frameworks;
}

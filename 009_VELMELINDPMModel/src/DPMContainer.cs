namespace VELMELIN.DPM.Model;

/// <summary>
/// Provides a container for the classes that define a DPM Content Model.
/// </summary>
public sealed class DPMContainer(IDictionary dictionary, IReportingRequirements reportingRequirements) : IDPMContainer
{
    /// <inheritdoc cref="IDPMContainer.Dictionary" />
    public IDictionary Dictionary { get; } = dictionary;

    /// <inheritdoc cref="IDPMContainer.ReportingRequirements" />
    public IReportingRequirements ReportingRequirements { get; } = reportingRequirements;
}

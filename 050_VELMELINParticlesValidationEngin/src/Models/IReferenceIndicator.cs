namespace VELMELIN.Particles.Validation.Engine.Models;

/// <summary>
/// The key under which cross-report rules refer to another report.
/// </summary>
public interface IReferenceIndicator
{
    int ID { get; }
    string Key { get; }
}

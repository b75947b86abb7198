namespace VELMELIN.Particles.Validation.Engine.Repositories;

/// <summary>
/// The values are those of the results table's Result column.
/// </summary>
public enum ResultType
{
    NaN = -1,
    Failed = 0,
    Passed = 1
}

using VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations;

namespace VELMELIN.DPM.Model.Reporting.Tables;

/// <summary>
/// Corresponds to an open axis.
/// </summary>
public sealed class OpenAxis(
    ITypedCategorisation typedCategorisation,
    IOrdinate ordinate,
    IAxis axis,
    bool isOptional)
    : OptionalAxis(axis, isOptional), IOpenAxis
{
    /// <inheritdoc />
    public ITypedCategorisation TypedCategorisation { get; } = typedCategorisation;

    /// <inheritdoc />
    public IOrdinate Ordinate { get; } = ordinate;
}

using VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations;

namespace VELMELIN.DPM.Model.Reporting.Tables;

/// <summary>
/// Corresponds to a semi-open axis.
/// </summary>
public sealed class SemiOpenAxis(
    ISemiOpenCategorisation semiOpenCategorisation,
    IOrdinate ordinate,
    IAxis axis,
    bool isOptional)
    : OptionalAxis(axis, isOptional), ISemiOpenAxis
{
    /// <inheritdoc />
    public ISemiOpenCategorisation SemiOpenCategorisation { get; } = semiOpenCategorisation;

    /// <inheritdoc />
    public IOrdinate Ordinate { get; } = ordinate;
}

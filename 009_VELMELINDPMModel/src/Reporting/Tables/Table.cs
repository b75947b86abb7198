using VELMELIN.DPM.Model.Concepts;

namespace VELMELIN.DPM.Model.Reporting.Tables;

/// <summary>
/// Corresponds to a table.
/// </summary>
public sealed class Table(
    IEnumerable<IAxis> tableComponents,
    string? filingIndicatorCode,
    IEnumerable<ICell> cells,
    IConcept<string> concept) : Concept<string>(concept), ITable
{
    /// <inheritdoc />
    public IEnumerable<IAxis> TableComponents { get; } = tableComponents;

    /// <inheritdoc />
    public string? FilingIndicatorCode { get; } = filingIndicatorCode;

    /// <inheritdoc />
    public IEnumerable<ICell> Cells { get; } = cells;
}

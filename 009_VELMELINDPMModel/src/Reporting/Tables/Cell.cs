/*
 * Report table cell holding its shading, ordinates, code, multi-currency flag and optional metric.
 * Through ExternalPropertiesProvider it also carries string-keyed properties that can each be set
 * only once.
 */
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Model.Reporting.Tables;

/// <summary>
/// Corresponds to a cell.
/// </summary>
public class Cell(bool isShaded, IEnumerable<IOrdinate> ordinates, CellCode code, bool isMultiCurrency, IMetric? metric)
    : ExternalPropertiesProvider, ICell
{
    /// <inheritdoc />
    public bool IsShaded { get; } = isShaded;

    /// <inheritdoc />
    public IEnumerable<IOrdinate> Ordinates { get; } = ordinates;

    /// <inheritdoc />
    public CellCode Code { get; } = code;

    /// <inheritdoc />
    public bool IsMultiCurrency { get; } = isMultiCurrency;

    /// <inheritdoc />
    public IMetric? Metric { get; } = metric;

    /// <inheritdoc />
    public override string ToString()
    {
        // The text form is just the cell code.
        return Code.ToString();
    }
}

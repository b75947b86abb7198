using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Concepts;

namespace VELMELIN.DPM.DTO.Model.Reporting.Tables;

/// <summary>
/// A concept of a table as a structured set of data to which you can assign one or more data points.
/// <br/>
/// A table in DPM is constructed out of cells, ordinates, axes, table groups and the relationship between them.
/// </summary>
public interface ITable : IConcept, ITableCodeProvider
{
    /// <summary>
    /// The codes of all the axes in a table.
    /// </summary>
    IEnumerable<AxisCode> AxisCodes { get; }

    /// <summary>
    /// The code of the filing indicator.
    /// </summary>
    /// <remarks>
    /// Filing indicator is an indicator prepared by the reporting entity and represented by one or multiple code(s) 
    /// according to the specific needs for the requested regulatory reporting data.
    /// </remarks>
    string FilingIndicatorCode { get; }

    /// <summary>
    /// The codes of the <see cref="TableCell"/>s associated with this instance.
    /// </summary>
    IEnumerable<TableCellCode> CellCodes { get; }
}

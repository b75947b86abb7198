namespace VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;

/// <summary>
/// An interface to provide a table cell code.
/// </summary>
public interface ITableCellCodeProvider
{
    /// <summary>
    /// The code of a <see cref="TableCell"/>.
    /// </summary>
    TableCellCode TableCellCode { get; }
}

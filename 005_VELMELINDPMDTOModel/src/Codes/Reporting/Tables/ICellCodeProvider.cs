using VELMELIN.DPM.Model.Codes;

namespace VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;

/// <summary>
/// An interface to provide a cell code.
/// </summary>
public interface ICellCodeProvider
{
    /// <summary>
    /// The code of a <see cref="Cell"/>.
    /// </summary>
    CellCode CellCode { get; }
}

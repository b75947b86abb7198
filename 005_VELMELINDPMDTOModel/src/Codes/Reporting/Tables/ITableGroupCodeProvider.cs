namespace VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;

/// <summary>
/// An interface to provide a table group code.
/// </summary>
public interface ITableGroupCodeProvider
{
    /// <summary>
    /// The code of a <see cref="TableGroup"/>.
    /// </summary>
    TableGroupCode TableGroupCode { get; }
}

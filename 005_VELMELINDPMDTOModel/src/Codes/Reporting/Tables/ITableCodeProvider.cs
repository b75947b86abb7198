namespace VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;

/// <summary>
/// An interface to provide a table code.
/// </summary>
public interface ITableCodeProvider
{
    /// <summary>
    /// The code of a <see cref="Model.Reporting.Tables.Table"/>.
    /// </summary>
    TableCode TableCode { get; }
}

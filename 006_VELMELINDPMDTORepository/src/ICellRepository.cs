using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;

namespace VELMELIN.DPM.DTO.Repository;

/// <summary>
/// Table cells by code.
/// </summary>
public interface ICellRepository : IRepository<ICell, TableCellCode>
{
}

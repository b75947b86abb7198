using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;

namespace VELMELIN.DPM.DTO.Repository;

/// <summary>
/// Table groups by code.
/// </summary>
public interface ITableGroupRepository : IRepository<ITableGroup, TableGroupCode>
{
}

using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;

namespace VELMELIN.DPM.DTO.Repository;

/// <summary>
/// Tables by code, and the tables of a module.
/// </summary>
public interface ITableRepository : IParentRepository<ITable, TableCode, ModuleCode>,
                                    IRepository<ITable, TableCode>
{
}

using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;

namespace VELMELIN.DPM.DTO.Repository;

/// <summary>
/// Axes by code, and the axes of a table.
/// </summary>
public interface IAxisRepository : IParentRepository<IAxis, AxisCode, TableCode>,
                                   IRepository<IAxis, AxisCode>
{
}

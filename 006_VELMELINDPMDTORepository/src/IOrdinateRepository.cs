using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;

namespace VELMELIN.DPM.DTO.Repository;

/// <summary>
/// Ordinates by code, and all ordinates of an axis.
/// </summary>
public interface IOrdinateRepository : IParentRepository<IOrdinate, OrdinateCode, AxisCode>,
                                       IRepository<IOrdinate, OrdinateCode>
{
}

using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Model.Reporting;

namespace VELMELIN.DPM.DTO.Repository;

/// <summary>
/// Modules by code.
/// </summary>
public interface IModuleRepository : IRepository<IModule, ModuleCode>
{
}

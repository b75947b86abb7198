using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Model.Reporting;

namespace VELMELIN.DPM.DTO.Repository;

/// <summary>
/// Reporting frameworks by code.
/// </summary>
public interface IFrameworkRepository : IRepository<IFramework, FrameworkCode>
{
}

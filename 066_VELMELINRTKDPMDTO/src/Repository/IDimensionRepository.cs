using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.Repository
{
    /// <summary>
    /// Read-only repository pattern for accessing Dimension entities.
    /// </summary>
    public interface IDimensionRepository : IRepository<IDimension, Code>
    {
    }
}

using VELMELIN.RTK.DPM.DTO.Codes;

namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating Metric Hierarchy details.
    /// </summary>
    public interface IMetricHierarchy : IConcept<Code>
    {
    }
}

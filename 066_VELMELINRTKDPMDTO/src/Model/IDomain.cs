using VELMELIN.RTK.DPM.DTO.Codes;

namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating Domain details.
    /// </summary>
    public interface IDomain : IConcept<Code>
    {
    }
}

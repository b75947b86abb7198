using VELMELIN.RTK.DPM.DTO.Codes;

namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating Framework details.
    /// </summary>
    public interface IFramework : IConcept<Code>
    {
    }
}

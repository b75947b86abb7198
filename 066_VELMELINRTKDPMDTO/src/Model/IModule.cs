using VELMELIN.RTK.DPM.DTO.Codes;

namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating Module details.
    /// </summary>
    public interface IModule : IConcept<FraTaxCode>
    {
    }
}

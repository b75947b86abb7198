using VELMELIN.RTK.DPM.DTO.Codes;

namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating Domain Member details.
    /// </summary>
    public interface IDomainMember : IConcept<DomCode>
    {
    }
}

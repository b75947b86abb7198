using VELMELIN.RTK.DPM.DTO.Codes;

namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating Explicit Hierarchy details.
    /// </summary>
    public interface IHierarchy : IConcept<DomCode>
    {
        /// <summary>
        /// The parent domain (of this hierarchy) code.
        /// </summary>
        Code DomainCode { get; }
    }
}

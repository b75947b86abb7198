using VELMELIN.RTK.DPM.DTO.Codes;


namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating Dimension details
    /// </summary>
    public interface IDimension : IConcept<Code>
    {
        /// <summary>
        /// Code of the domain this dimension draws its values from.
        /// </summary>
        Code DomainCode { get; }
    }
}

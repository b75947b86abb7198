namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Defines common methods for interrogating the properties for entities that have a Code property
    /// </summary>
    public interface IConcept<CodeType> : IConceptBase
    {
        /// <summary>
        /// The entity's Code
        /// </summary>
        CodeType Code { get; }
    }
}

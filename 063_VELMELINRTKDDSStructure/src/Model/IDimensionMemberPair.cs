namespace VELMELIN.RTK.DDS.Structure.Model
{
    /// <summary>
    /// Defines a dimensional categorisation of a fact
    /// </summary>
    public interface IDimensionMemberPair
    {
        /// <summary>
        /// Gets the dimension concept code
        /// </summary>
        ConceptCode DimensionCode { get; }
        /// <summary>
        /// Gets the member concept code
        /// </summary>
        ConceptCode MemberCode { get; }
        /// <summary>
        /// Defines if the member is the default member for the dimension
        /// </summary>
        bool IsDefaultMember { get; }
    }
}

using VELMELIN.RTK.DPM.DTO.Codes;

namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating Explicit Domain details (e.g. enumeration domains)
    /// </summary>
    public interface IExplicitDomain : IDomain
    {
        /// <summary>
        /// Code of this domain's default member
        /// </summary>
        DomCode DefaultMemberCode { get; }
    }
}

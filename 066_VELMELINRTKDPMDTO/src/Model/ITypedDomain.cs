using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Enums;

namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating Typed Domain details.
    /// </summary>
    public interface ITypedDomain : IDomain
    {
        /// <summary>
        /// Value type of the typed domain, from the same DataType list as metrics.
        /// </summary>
        DataType DataType { get; }
    }
}

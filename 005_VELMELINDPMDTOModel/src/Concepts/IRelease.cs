using VELMELIN.DPM.DTO.Model.Codes.Concepts;

namespace VELMELIN.DPM.DTO.Model.Concepts;

/// <summary>
/// Each implementing type represents a release.
/// </summary>
public interface IRelease : IDTOObject, IReleaseCodeProvider, IOwnerCodeProvider
{
    /// <summary>
    /// The code of the release.
    /// </summary>
    ReleaseCode ReleaseCode { get; }
}

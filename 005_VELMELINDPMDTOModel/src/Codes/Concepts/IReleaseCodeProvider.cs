/*
 * Exposes a release code, which is null when no release applies.
 */
namespace VELMELIN.DPM.DTO.Model.Codes.Concepts;

public interface IReleaseCodeProvider
{
    ReleaseCode? ReleaseCode { get; }
}

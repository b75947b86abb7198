namespace VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;

/// <summary>
/// An interface that specifies a member code.
/// </summary>
public interface IMemberCodeProvider
{
    /// <summary>
    /// The code of a <see cref="Model.Dictionary.Domains.Members.Member"/>.
    /// </summary>
    MemberCode MemberCode { get; }
}

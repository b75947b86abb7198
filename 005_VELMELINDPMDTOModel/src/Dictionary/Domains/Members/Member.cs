using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Concepts;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;

/// <summary>
/// DTO object that represents a member of a domain of values.
/// </summary>
public class Member
    : CodedConcept<MemberCode>, IMember
{
    /// <summary>
    /// The QName and the MemberCode are passed separately, so a caller can supply ones that
    /// disagree.
    /// </summary>
    public Member(
        VELMELIN.DPM.Model.Codes.QName qName,
        MemberCode memberCode,
        VELMELIN.DPM.Model.Concepts.IConcept concept
    ) : base(memberCode, concept)
    {
        // The QName is kept next to the code so the member's name is readable without resolving
        // the code.
        QName = qName;
    }

    /// <summary>
    /// Both the name and the code come from the same source member, which keeps them consistent.
    /// </summary>
    public Member(VELMELIN.DPM.Model.Dictionary.Domains.Members.IMember member)
        :this(
            member.Code,
            new MemberCode(member),
            member
        ){}

    /// <summary>
    /// the name of the member.
    /// </summary>
    public VELMELIN.DPM.Model.Codes.QName QName { get; }

    /// <summary>
    /// The member code.
    /// </summary>
    public MemberCode MemberCode => StronglyTypedCode;
}

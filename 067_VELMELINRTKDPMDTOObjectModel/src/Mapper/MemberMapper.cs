/*
 * Converts an old-model explicit member into a DTO explicit member. ConceptMapper copies the
 * shared concept fields, and then the code is set from the caller's domain parts plus the member's
 * own owner, code and release.
 */
namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper
{
    using Codes = Codes;
    using Model = Model;
    using OldModel = VELMELIN.OLDDPM.Model;

    public class MemberMapper
    {
        private ConceptMapper mapper = new ConceptMapper();
        public Model.ExplicitMember Map(OldModel.ExplicitMember srcMember, string domainCode, string domainOwner, string domainRelease)
        {
            var destMember = new DTO.ObjectModel.Model.ExplicitMember();

            mapper.Map(srcMember, destMember);

            // DomCode takes the owner before the code, so the domain arguments are passed as
            // owner, code, release, even though Map lists the code first.
            destMember.Code = new Codes.DomCode(domainOwner, domainCode, domainRelease, srcMember.Owner.Code, srcMember.Code, srcMember.Release);

            destMember.ExternalCodes = srcMember.ExternalCodes;

            return destMember;
        }
    }
}

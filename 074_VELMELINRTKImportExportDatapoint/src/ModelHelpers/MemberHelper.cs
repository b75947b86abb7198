/*
 * Resolves explicit member IDs through the shared label and qualified-name caches, building each
 * qualified name from the member's concept owner, domain owner, domain code and concept code.
 */
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;

namespace VELMELIN.RTK.ImportExport.DatapointList.Import.ModelHelpers
{
    public sealed class MemberHelper : DTOHelperBase<IExplicitMember, DomCode, MemberHelper>, IMemberHelper
    {
        public MemberHelper(IMemberRepository repository) : base(repository)
        {
        }

        public override string GetQName(IConcept<DomCode> concept)
        {
            // The domain owner is written only when it differs from the concept owner: owner A,
            // domain D and code c give A_D:c, while domain owner B gives A_B_D:c.
            if (concept.Code.DomainOwner == concept.Code.ConceptOwner)
                return concept.Code.ConceptOwner + "_" + concept.Code.DomainCode + ":" + concept.Code.ConceptCode;
            else
                return concept.Code.ConceptOwner + "_" + concept.Code.DomainOwner + "_" + concept.Code.DomainCode + ":" + concept.Code.ConceptCode;
        }
    }
}

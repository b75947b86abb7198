/*
 * Resolves domain members by label or by prefix:local name through the base resolver's caches.
 * Those caches are built at construction from every member the member repository returns, with
 * hierarchy nodes narrowing labels shared by several members.
 */
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.DPM.DTO.Repository.Repositories;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import.ModelHelpers
{
    public class MemberResolver : DtoResolver<IMember, MemberCode>, IMemberResolver
    {
        public MemberResolver(IMemberRepository memberRepository, ILabelRepository labelRepository, IHierarchyNodeRepository hierarchyNodeRepository)
            : base(memberRepository, labelRepository, hierarchyNodeRepository)
        {

        }
    }
}

/*
 * Serves explicit domain members as DTOs from MemberMapper, each tagged with its domain's code,
 * owner and release. GetAll maps the members of every explicit domain once and caches them for
 * GetByCode; GetDomainMembers resolves one domain and maps its members again on each call.
 */
using VELMELIN.OLDDPM.Model;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Exceptions;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper;
using VELMELIN.RTK.DPM.DTO.Repository;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Repository
{
    public class MemberRepository : RepositoryBase, IMemberRepository
    {
        private IReadOnlyCollection<IExplicitMember> allMembers;
        private MemberMapper mapper = new MemberMapper();

        public MemberRepository(DataModelContainer dataModelContainer)
                : base(dataModelContainer)
        {

        }
        public IReadOnlyCollection<IExplicitMember> GetAll()
        {
            if (allMembers != null) return allMembers;

            var members = new List<IExplicitMember>();

            foreach (ExplicitDomain domain in ModelContainer.Dictionary.ExplicitDomains)
            {
                foreach (ExplicitMember member in domain.Members)
                    members.Add(mapper.Map(member, domain.Code, domain.Owner.Code, domain.Release));
            }

            allMembers = members.AsReadOnly();
            return allMembers;
        }


        public IExplicitMember GetByCode(DomCode code)
        {
            var member = GetAll().SingleOrDefault(x => x.Code == code);

            if (member == null)
                throw new MemberNotFoundException();

            return member;
        }


        public IReadOnlyCollection<IExplicitMember> GetDomainMembers(Code domainCode)
        {
            var members = new List<IExplicitMember>();

            var domain = dpmHelper.GetExplicitDomain(domainCode.ConceptCode, domainCode.ConceptOwner, domainCode.Release, ModelContainer.Dictionary);

            if (domain != null)
            {
                foreach (var domMember in domain.Members)
                    members.Add(mapper.Map(domMember, domainCode.ConceptCode, domainCode.ConceptOwner, domainCode.Release));
            }

            else
            {
                // Unlike the hierarchy lookup, an unmatched domain code throws rather than falling
                // back to the metric domain.
                throw new DomainNotFoundException();
            }

            return members.AsReadOnly();
        }
    }
}

/*
 * Serves the dictionary's explicit typed domains as DTOs, built once by DomainMapper on the first
 * GetAll call and then reused; GetByCode looks up a single domain in that cached list and throws
 * DomainNotFoundException when none matches.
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
    public class DomainRepository : RepositoryBase, IDomainRepository
    {
        private DomainMapper domainMapper = new DomainMapper();

        public DomainRepository(DataModelContainer dataModelContainer) : base(dataModelContainer)
        {

        }
        IReadOnlyCollection<IDomain> allDomains = null;

        public IReadOnlyCollection<IDomain> GetAll()
        {
            if (allDomains != null) return allDomains;

            var domains = new List<IDomain>();
            // Only ExplicitTypedDomains are read here, so a domain outside that collection cannot
            // be found through GetByCode.
            foreach (OLDDPM.Model.Interfaces.IDomain domain in ModelContainer.Dictionary.ExplicitTypedDomains)
                domains.Add(domainMapper.Map(domain));

            allDomains = domains.AsReadOnly();
            return allDomains;

        }

        public IDomain GetByCode(Code code)
        {
            var domain = GetAll().SingleOrDefault(x => x.Code == code);

            if (domain == null)
                throw new DomainNotFoundException();

            return domain;
        }
    }
}

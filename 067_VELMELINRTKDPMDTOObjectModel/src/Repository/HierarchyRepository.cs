/*
 * Serves hierarchies as DTOs from HierarchyMapper. GetAll maps the hierarchies of every explicit
 * domain once and caches them for GetByCode; GetDomainHierarchies maps one domain's hierarchies on
 * each call and, when no explicit domain matches, returns the metric domain's hierarchies.
 */
using VELMELIN.OLDDPM.Model;
using VELMELIN.OLDDPM.Model.Interfaces;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Exceptions;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper;
using VELMELIN.RTK.DPM.DTO.Repository;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Repository
{
    public class HierarchyRepository : RepositoryBase, IHierarchyRepository
    {
        private HierarchyMapper mapper = new HierarchyMapper();

        public HierarchyRepository(DataModelContainer dataModelContainer) : base(dataModelContainer)
        {

        }

        /// <summary>
        /// Filled once from explicit domains only, so metric-domain hierarchies never appear in
        /// GetAll or GetByCode.
        /// </summary>
        IReadOnlyCollection<IHierarchy> allHierarchies = null;

        public IReadOnlyCollection<IHierarchy> GetAll()
        {
            if (allHierarchies != null) return allHierarchies;

            var hierarchies = new List<IHierarchy>();

            foreach (ExplicitDomain domain in ModelContainer.Dictionary.ExplicitDomains)
            {
                foreach (Hierarchy hierarchy in domain.Hierarchies)
                    hierarchies.Add(mapper.Map(hierarchy));
            }

            allHierarchies = hierarchies.AsReadOnly();
            return allHierarchies;
        }

        public IHierarchy GetByCode(DomCode code)
        {
            // No match raises HierarchyNotFoundException; more than one match makes
            // SingleOrDefault throw InvalidOperationException.
            var hierarchy = GetAll().SingleOrDefault(x => x.Code == code);

            if (hierarchy == null)
                throw new HierarchyNotFoundException();

            return hierarchy;
        }

        public IReadOnlyCollection<IHierarchy> GetDomainHierarchies(Code domainCode)
        {
            var hierarchies = new List<Model.Hierarchy>();

            var domain = dpmHelper.GetExplicitDomain(domainCode.ConceptCode, domainCode.ConceptOwner, domainCode.Release, ModelContainer.Dictionary);

            if (domain != null)
            {
                foreach (var hierarchy in domain.Hierarchies)
                    hierarchies.Add(mapper.Map(hierarchy));
            }
            else
            {
                // A code that matches no explicit domain does not fail: it falls through to the
                // metric domain, so callers get its hierarchies rather than an empty list or an
                // exception.
                foreach (var hierarchy in ModelContainer.Dictionary.MetricDomain.Hierarchies)
                    hierarchies.Add(mapper.Map(hierarchy));
            }

            return hierarchies.AsReadOnly();
        }
    }
}

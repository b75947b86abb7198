/*
 * Maps each hierarchy of the metric domain to a DTO once, caches that list and serves lookups from
 * it. The lookup compares the concept code, owner and release fields one by one.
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
    public class MetricHierarchyRepository : RepositoryBase, IMetricHierarchyRepository
    {
        private MetricHierarchyMapper mapper = new MetricHierarchyMapper();

        public MetricHierarchyRepository(DataModelContainer dataModelContainer) : base(dataModelContainer) { }

        /// <summary>
        /// Null until GetAll first runs; the list built then is reused for every later call.
        /// </summary>
        private IReadOnlyCollection<IMetricHierarchy> allMetricHierarchy = null;

        /// <summary>
        /// Gets all metric hierarchies
        /// </summary>
        /// <returns>The metric hierarchies</returns>
        public IReadOnlyCollection<IMetricHierarchy> GetAll()
        {
            if (allMetricHierarchy != null) return allMetricHierarchy;
            var retValue = new List<IMetricHierarchy>();
            foreach (var item in ModelContainer.Dictionary.MetricDomain.Hierarchies)
                retValue.Add(mapper.Map(item));
            allMetricHierarchy = retValue.AsReadOnly();
            return allMetricHierarchy;
        }

        /// <summary>
        /// Gets the metric hierarchy by code
        /// </summary>
        /// <param name="code">the hierarchy code</param>
        /// <returns>The metric hierarchy</returns>
        public IMetricHierarchy GetByCode(Code code)
        {
            // Matches on concept code, owner and release.
            var retValue = GetAll().SingleOrDefault(x => x.Code.ConceptCode == code.ConceptCode && x.Code.ConceptOwner == code.ConceptOwner && x.Code.Release == code.Release);
            // No match gives HierarchyNotFoundException, while two or more matches make
            // SingleOrDefault throw InvalidOperationException before this check is reached.
            if (retValue == null) throw new HierarchyNotFoundException();
            return retValue;
        }

    }
}

/*
 * Exposes the metric domain's members as metric DTOs. GetAll maps every member once and caches the
 * list. GetByCode does not use that cache: it asks the helper to find the member in the domain and
 * maps it again on each call.
 */
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Exceptions;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Helper;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper;
using VELMELIN.RTK.DPM.DTO.Repository;
using System.Collections.Generic;

using VELMELIN.OLDDPM.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Repository
{
    public class MetricRepository : RepositoryBase, IMetricRepository
    {
        private MetricMapper mapper = new MetricMapper();

        public MetricRepository(DataModelContainer dataModelContainer) : base(dataModelContainer) { }

        private IReadOnlyCollection<IMetric> allMetrics = null;

        /// <summary>
        /// Gets all metrics
        /// </summary>
        /// <returns>The metrics</returns>
        public IReadOnlyCollection<IMetric> GetAll()
        {
            if (allMetrics != null) return allMetrics;
            var retValue = new List<IMetric>();
            foreach (var item in ModelContainer.Dictionary.MetricDomain.Members)
                retValue.Add(mapper.Map(item));
            allMetrics = retValue.AsReadOnly();
            return allMetrics;
        }

        /// <summary>
        /// Gets the metric by code
        /// </summary>
        /// <param name="code">the metric code</param>
        /// <returns>The metric</returns>
        public IMetric GetByCode(Code code)
        {
            var domain = ModelContainer.Dictionary.MetricDomain;
            // Checked here because the helper needs a domain to search.
            if (domain == null) throw new DomainNotFoundException();
            var item = dpmHelper.GetMetric(code.ConceptCode, code.ConceptOwner, code.Release, domain);
            // The DTO comes from a fresh mapping, not from the list that GetAll caches.
            return mapper.Map(item);
        }

    }
}

using System.Collections.Immutable;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Hierarchies;

using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.Model.Dictionary.Domains;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Domains
{
    /// <summary>
    /// DTO object that represents a domain of metrics.
    /// </summary>
    public class MetricDomain :
        Domain, IMetricDomain
    {
        /// <summary>
        /// Codes are derived from the source domain's own hierarchies and members. Each hierarchy
        /// code is built together with this domain, so hierarchy codes are scoped to their domain.
        /// </summary>
        public MetricDomain(VELMELIN.DPM.Model.Dictionary.Domains.IMetricDomain metricDomain)
            :this(
                metricDomain.Hierarchies.Select(x=> new HierarchyCode(x, metricDomain)),
                metricDomain.Members.Select(x=> new MemberCode(x)),
                metricDomain
            ){}

        /// <param name="hierarchyCodes">Hierarchy codes of children.</param>
        /// <param name="memberCodes">Codes of member children.</param>
        /// <param name="domain">The metric domain.</param>
        public MetricDomain(
            IEnumerable<HierarchyCode> hierarchyCodes,
            IEnumerable<MemberCode> memberCodes,
            VELMELIN.DPM.Model.Dictionary.Domains.IMetricDomain domain) : base(domain)
        {
            // Materialising into immutable sets fixes the contents at construction time and
            // removes duplicate codes. The order of the input sequence is lost.
            HierarchyCodes = hierarchyCodes.ToImmutableHashSet();
            MemberCodes = memberCodes.ToImmutableHashSet();
        }

        /// <summary>
        /// Collection of child hierarchy codes.
        /// </summary>
        public IEnumerable<HierarchyCode> HierarchyCodes { get; }

        /// <summary>
        /// The collection of child member codes.
        /// </summary>
        public IEnumerable<MemberCode> MemberCodes { get; }

        /// <summary>
        /// Always MetricType, so a metric domain never reports the data type of its members.
        /// </summary>
        public override Commons.DataType DataType => Commons.DataType.MetricType;
    }
}

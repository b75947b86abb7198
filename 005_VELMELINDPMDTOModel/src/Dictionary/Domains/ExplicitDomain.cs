using System.Collections.Immutable;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Hierarchies;

using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.Model.Dictionary.Domains;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Domains
{
    /// <summary>
    /// DTO object that represents a domain of values.
    /// </summary>
    public sealed class ExplicitDomain
        : Domain, IExplicitDomain
    {
        public ExplicitDomain(VELMELIN.DPM.Model.Dictionary.Domains.IExplicitDomain explicitDomain)
            : this(
                explicitDomain.Hierarchies.Select(x => new HierarchyCode(x, explicitDomain)),
                explicitDomain.Members.Select(x => new MemberCode(x)),
                explicitDomain.DefaultMember == null ? null : new MemberCode(explicitDomain.DefaultMember),
                explicitDomain
            )
        {
        }

        /// <param name="hierarchyCodes">Code of hierarchy children.</param>
        /// <param name="memberCodes">Codes of member children.</param>
        /// <param name="defaultMemberCode">The code of the default member.</param>
        /// <param name="domain">The domain to copy.</param>
        public ExplicitDomain(
            IEnumerable<HierarchyCode> hierarchyCodes,
            IEnumerable<MemberCode> memberCodes,
            MemberCode? defaultMemberCode,
            VELMELIN.DPM.Model.Dictionary.Domains.IDomain domain) : base(domain)
        {
            // Unlike MetricDomain, this stores the caller's sequences as they are. A lazy or
            // mutable sequence passed here is re-evaluated on every read, and duplicates are kept.
            HierarchyCodes = hierarchyCodes;
            MemberCodes = memberCodes;
            // Null means the domain has no default member.
            DefaultMemberCode = defaultMemberCode;
        }

        /// <summary>
        /// The collection of child hierarchy codes.
        /// </summary>
        public IEnumerable<HierarchyCode> HierarchyCodes { get; }

        /// <summary>
        /// The collection of child member codes.
        /// </summary>
        public IEnumerable<MemberCode> MemberCodes { get; }

        /// <summary>
        /// The code of the default member of this domain.
        /// </summary>
        public MemberCode? DefaultMemberCode { get; }

        /// <summary>
        /// Always MemberType, whatever the source domain reports.
        /// </summary>
        public override VELMELIN.Commons.DataType DataType => VELMELIN.Commons.DataType.MemberType;
    }
}

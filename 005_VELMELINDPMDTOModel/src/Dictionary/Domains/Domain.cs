/*
 * Abstract base for domain DTOs, built the same way as dimensions. The one-argument constructor
 * derives a DomainCode from the model domain and forwards it with the domain's Code and the domain
 * itself. CodedConcept keeps code and concept, while this class keeps the QName and leaves
 * DataType to each subclass.
 */
using VELMELIN.Commons;
using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains;
using VELMELIN.DPM.DTO.Model.Concepts;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Dictionary.Domains;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Domains
{
    public abstract class Domain
        : CodedConcept<DomainCode>, IDomain
    {
        protected Domain(VELMELIN.DPM.Model.Dictionary.Domains.IDomain domain)
            : this(
                new DomainCode(domain),
                domain.Code,
                domain
            )
        {
        }

        protected Domain(
            DomainCode domainCode,
            VELMELIN.DPM.Model.Codes.QName qName,
            VELMELIN.DPM.Model.Concepts.IConcept concept
        ) : base(domainCode, concept)
        {
            QName = qName;
        }

        /// <summary>
        /// the name of the domain.
        /// </summary>
        public VELMELIN.DPM.Model.Codes.QName QName { get; }

        /// <summary>
        /// The domain code.
        /// </summary>
        public DomainCode DomainCode => StronglyTypedCode;

        /// <summary>
        /// A domain prints as its DomainCode, not as its QName.
        /// </summary>
        public override string ToString() => DomainCode.ToString();

        /// <summary>
        /// ExplicitDomain returns MemberType, MetricDomain returns MetricType, and TypedDomain
        /// returns the data type copied from its source.
        /// </summary>
        public abstract DataType DataType { get; }
    }
}

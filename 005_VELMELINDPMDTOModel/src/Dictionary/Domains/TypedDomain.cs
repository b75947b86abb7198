using VELMELIN.Commons;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains;
using VELMELIN.DPM.Model.Dictionary.Domains;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Domains
{
    /// <summary>
    /// DTO object that represents a domain of values.
    /// </summary>
    public sealed class TypedDomain
        : Domain, ITypedDomain
    {
        /// <summary>
        /// Initializes a new instance of the TypedDomain class to copy.
        /// </summary>
        /// <param name="typedDomain">The domain to copy.</param>
        public TypedDomain(VELMELIN.DPM.Model.Dictionary.Domains.ITypedDomain typedDomain)
            : this(
                typedDomain.DataType,
                typedDomain.IsNillable,
                typedDomain
            )
        {
        }

        /// <param name="dataType">Data type of this domain.</param>
        /// <param name="isNillable">If it is set, this domain allows nillable.</param>
        /// <param name="domain">The domain to copy.</param>
        public TypedDomain(DataType dataType, bool isNillable, VELMELIN.DPM.Model.Dictionary.Domains.IDomain domain)
            : base(domain)
        {
            // Typed domains are the only domain kind whose DataType comes from the source rather
            // than being fixed by the class.
            DataType = dataType;
            // Copied as given. Whether nil values are accepted is decided by whoever reads this
            // flag.
            IsNillable = isNillable;
        }

        /// <summary>
        /// If this property is true nil values can be reported.
        /// </summary>
        public bool IsNillable { get; }

        /// <inheritdoc cref="VELMELIN.DPM.DTO.Model.Dictionary.Domains.ITypedDomain.DataType" />
        public override DataType DataType { get; }
    }
}

using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Dictionary.Domains;

namespace VELMELIN.DPM.Model.Dictionary.Dimensions;

/// <summary>
/// Corresponds to a dimension.
/// </summary>
public abstract class Dimension<T> : Concept<QName>, IDimension<T> where T : class, IDomain
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Dimension{T}" /> class using the specified parameter.
    /// </summary>
    protected Dimension(T domain, IConcept<QName> concept) : base(concept)
    {
        Domain = domain;
    }

    /// <inheritdoc />
    public T Domain { get; }

    /// <summary>
    /// The non-generic interface view returns the same domain instance typed as IDomain, so both
    /// views always agree.
    /// </summary>
    IDomain IDimension.Domain => Domain;
}

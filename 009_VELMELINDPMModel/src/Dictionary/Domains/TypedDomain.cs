using VELMELIN.Commons;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;

namespace VELMELIN.DPM.Model.Dictionary.Domains;

/// <summary>
/// Corresponds to a typed domain.
/// </summary>
public sealed class TypedDomain(DataType dataType, bool isNillable, IConcept<QName> concept)
    : Concept<QName>(concept), ITypedDomain
{
    /// <inheritdoc />
    public DataType DataType { get; } = dataType;

    /// <inheritdoc />
    public bool IsNillable { get; } = isNillable;
}

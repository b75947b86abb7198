namespace VELMELIN.DPM.DTO.Model.Concepts;

/// <summary>
/// A concept from the data dictionary.
/// </summary>
public interface IConcept : IDTOObject
{
    /// <summary>
    /// The date of creation.
    /// </summary>
    DateTime? CreationDate { get; }

    /// <summary>
    /// The date of last modification.
    /// </summary>
    DateTime? ModifiedOn { get; }

    /// <summary>
    /// The date of validity start.
    /// </summary>
    DateTime? ValidFrom { get; }

    /// <summary>
    /// The date of validity end.
    /// </summary>
    DateTime? ValidTo { get; }

    /// <summary>
    /// The map of external codes.
    /// </summary>
    IReadOnlyDictionary<string, object>? ExternalCodes { get; }
}

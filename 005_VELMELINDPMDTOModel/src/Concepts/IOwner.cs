using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;

namespace VELMELIN.DPM.DTO.Model.Concepts;

/// <summary>
/// Each implementing type represents an owner.
/// </summary>
public interface IOwner : IDTOObject, IOwnerCodeProvider, IQNameProvider
{
    /// <summary>
    /// Copyright information.
    /// </summary>
    string Copyright { get; }

    /// <summary>
    /// The URI of a location where resources related to the <see cref="Owner"/> can be found.
    /// </summary>
    string Location { get; }

    /// <summary>
    /// The name of this owner.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// The codes of the parent owners.
    /// </summary>
    IEnumerable<OwnerCode> ParentOwnerCodes { get; }
}

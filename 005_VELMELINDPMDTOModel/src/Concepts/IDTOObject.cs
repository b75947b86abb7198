using VELMELIN.DPM.DTO.Model.Codes;

namespace VELMELIN.DPM.DTO.Model.Concepts;

/// <summary>
/// Each implementing type represents a DTO object.
/// </summary>
public interface IDTOObject
{
    /// <summary>
    /// The <see cref="IDTOCode"/> that uniquely identifies this DTO object.
    /// </summary>
    IDTOCode Code { get; }
}

/*
 * Exposes the OwnerCode of any type that is tied to an owner.
 */
namespace VELMELIN.DPM.DTO.Model.Codes.Concepts;

public interface IOwnerCodeProvider
{
    OwnerCode OwnerCode { get; }
}

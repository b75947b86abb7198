/*
 * Gives every code a business code string alongside its owner code.
 */
using VELMELIN.DPM.DTO.Model.Codes.Concepts;

namespace VELMELIN.DPM.DTO.Model.Codes;

public interface IDTOCode : IOwnerCodeProvider
{
    string BusinessCode { get; }
}

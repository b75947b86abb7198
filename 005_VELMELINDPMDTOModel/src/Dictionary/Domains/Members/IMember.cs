using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Concepts;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;

/// <summary>
/// A member of an explicit domain.
/// </summary>
public interface IMember : IConcept, IMemberCodeProvider, IQNameProvider
{
}

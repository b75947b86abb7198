using VELMELIN.RTK.DPM.DTO.Codes;

namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating Table Group details.
    /// </summary>
    public interface ITableGroup : IConcept<FraTaxCode>
    {
    }
}

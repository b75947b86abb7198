/*
 * Typed domain DTO carrying the DataType that DomainMapper looks up.
 */
using VELMELIN.RTK.DPM.DTO.Enums;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model
{
    public class TypedDomain : Domain, DTO.Model.ITypedDomain
    {
        public DataType DataType { get; set; }
    }
}

/*
 * Axis concept keyed by FraTaxTabCode, oriented along rows, columns or sheets.
 */
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Enums;


namespace VELMELIN.RTK.DPM.DTO.Model
{
    public interface IAxis : IConcept<FraTaxTabCode>
    {
        AxisOrientation AxisType { get; }
    }
}

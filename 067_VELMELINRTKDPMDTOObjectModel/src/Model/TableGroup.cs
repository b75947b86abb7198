/*
 * Table group concept keyed by a framework-taxonomy code, adding no members.
 */
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Enums;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model
{
    public class TableGroup : Concept<FraTaxCode>, ITableGroup
    {
    }
}

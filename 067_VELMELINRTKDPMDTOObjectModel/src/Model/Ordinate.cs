/*
 * Axis ordinate keyed by a framework-taxonomy-table-axis code, holding its explicit
 * categorisations, abstract flag and RowColumnCode.
 */
using System.Collections.Generic;
using VELMELIN.RTK.DPM.DTO.Enums;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model
{
    public class Ordinate : Concept<Codes.FraTaxTabAxisCode>, IOrdinate
    {
        public bool IsAbstract { get; internal set; }        
        public IEnumerable<IExplicitDimensionalCategorisation> DimensionalCategorisations { get; internal set; }
        public string RowColumnCode { get; internal set; }        
    }
}

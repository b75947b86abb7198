/*
 * Table concept keyed by a framework-taxonomy code, with a publicly settable list of shaded cells.
 */
using System.Collections.Generic;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Enums;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model
{
    public class Table : Concept<FraTaxCode>, ITable
    {
        public IEnumerable<ITableShadedCell> TableShadedCells { get; set; }
    }
}

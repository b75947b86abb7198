/*
 * A shaded table cell, described only by its cell positions, which only this assembly can set.
 */
using System.Collections.Generic;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Enums;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model
{
    public class TableShadedCell : ITableShadedCell
    {
        public IEnumerable<ICellPosition> CellPositions { get; internal set; }
    }
}

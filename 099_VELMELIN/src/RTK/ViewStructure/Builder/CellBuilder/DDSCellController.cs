/*
 * Attaches a DDS column to a cell; the cell must be a concrete Cell, or the assignment throws.
 */
using VELMELIN.RTK.DDS.Structure;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ViewStructure.Model;

namespace VELMELIN.RTK.ViewStructure.Builder.CellBuilder
{
    public class DDSCellController
    {
        public void SetDDSColumnBinding(ICell cell, IDDSColumn ddsColumn)
        {
            (cell as Cell).DDSColumn = ddsColumn;
        }
    }
}

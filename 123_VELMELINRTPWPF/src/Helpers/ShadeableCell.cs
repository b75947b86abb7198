/*
 * Wraps a cell so it reads as shaded and empty. Its address, sheet address, data type and PK_ID
 * come from the wrapped cell. Its value always reads null, and any value written is ignored.
 */
using System.Collections.Generic;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure;

namespace VELMELIN.RTP.WPF.Helpers
{
    class ShadeableCell : ICell, IPK_IDProvider
    {
        private ICell _cell;
        public static ShadeableCell GetShadeableCell(ICell cell)
        {
            return new ShadeableCell(cell);
        }

        public ShadeableCell(ICell cell)
        {
            _cell = cell;
        }
        
        public bool isShaded => true;
        IAddress ICell.address => _cell.address;

        public IAddress SheetAddress => _cell.SheetAddress;

        public object value
        {
            get => null;
            set { }
        }
        

        public DataType dataType => _cell.dataType;

        /// <summary>
        /// The wrapped cell is cast on each read, so PK_ID throws InvalidCastException when that
        /// cell does not implement IPK_IDProvider.
        /// </summary>
        public IEnumerable<int> PK_ID => ((IPK_IDProvider)_cell).PK_ID;
    }
}

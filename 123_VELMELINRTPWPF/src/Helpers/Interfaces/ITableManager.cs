/*
 * Data side of a table tab. It holds the table code and structure, a copy of the initial
 * structure, the cells, the CRT repository, the DDS structure and the sheet context. Flags mark
 * open-row, open-column and context tables. Listeners subscribe to OnSheetContextChangedEvent to
 * learn when the sheet context is replaced.
 */
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTP.CRT.Interface;
using System.Collections.Generic;
using VELMELIN.RTK.ViewStructure.Helpers;
using System.Windows;
using System.Windows.Controls;

namespace VELMELIN.RTP.WPF.Helpers.Interfaces
{
    public interface ITableManager
    {
        ICode TableCode { get; }
        bool IsContextTable { get; }
        bool IsOpenRowTable { get; }
        bool IsOpenColumnTable { get; }
        bool IsOpenTable { get; }
        string Key { get; }
        event OnSheetContextChangedDelegate OnSheetContextChangedEvent;
        ITableStructure TableStructure { get; set; }
        ITableStructure InitialTableStructureCopy { get; }
        IEnumerable<ICell> AllCells { get; }
        IEnumerable<ICell> Cells { get; set; }
        IEnumerable<ICell> CellsWithContext { get; }
        ICRTRepository CRTRepository { get; }

        IDDSStructure DDSStructure { get; }

        SheetContextHelper SheetContextHelper { get; set; }

        List<IHeaderElement> HeadersToRemove { get; set; }

        IEnumerable<IAddress> GetAllSheetContext();

        void RemoveSheet(SheetContextHelper sheet);
    }

    /// <summary>
    /// Receives the previous sheet context first and the new one second.
    /// </summary>
    public delegate void OnSheetContextChangedDelegate(SheetContextHelper oldSheetContext, SheetContextHelper newSheetContext);
}

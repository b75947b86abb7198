/*
 * Contract for filling one structure row from a group of worksheet rows that belong to a given
 * table code.
 */
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using ClosedXML.Excel;
using System.Collections.Generic;

namespace VELMELIN.RTK.ImportExport.DatapointList.Import.Readers
{
    public interface IDDSLoader
    {
        void FillDDSRow(IDDSStructure ddsStructure, IDDSRow ddsRow, IEnumerable<IXLRow> rowGroup, string tableCode);
    }
}

using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.VisualExcel.Mapping;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Import.Helpers;

/// <summary>
///     Helper class to resolve single DDS cell from proper worksheet cell within a table/page.
/// </summary>
public interface IInsertFactHelper
{
    /// <summary>
    ///     Fulfills a DDS row with data imported from worksheet's representative table.
    /// </summary>
    /// <param name="ddsRow">DDS row to be fulfilled.</param>
    /// <param name="structure">Table for which internal single DDS are fulfilled with data.</param>
    /// <param name="sheet">Worksheet from which table data will be fetched.</param>
    /// <param name="mapping">Table metadata mapping (ranges and axis ordinates positions).</param>
    /// <param name="rowStep">Depth of table component within machine/Cartesian distance of table top row and model/logical one.</param>
    /// <param name="colStep">Depth of table component within machine/Cartesian distance of table top column and model/logical one.</param>
    void InsertFacts(IDdsRepositoryRow ddsRow, IDdsStructure structure, IXLWorksheet sheet, ITableExcelMapping mapping, int rowStep, int colStep);

    /// <summary>
    ///     Performs the test if worksheet contains any set facts (not empty cells) in specified table.
    /// </summary>
    /// <param name="structure">Table for which internal single DDS are fulfilled with data.</param>
    /// <param name="sheet">Worksheet from which table data will be fetched.</param>
    /// <param name="mapping">Table metadata mapping (ranges and axis ordinates positions).</param>
    /// <param name="rowStep">Depth of table component within machine/Cartesian distance of table top row and model/logical one.</param>
    /// <param name="colStep">Depth of table component within machine/Cartesian distance of table top column and model/logical one.</param>
    bool ContainsFacts(IDdsStructure structure, IXLWorksheet sheet, ITableExcelMapping mapping, int rowStep, int colStep);
}

/*
 * Imports one table's worksheets into a DDS repository. When any context column lies on the z
 * axis, each given sheet is read separately. That sheet's z context values are extracted first and
 * passed along, so its rows carry those values. Otherwise the table must arrive as exactly one
 * sheet, handled with no sheet context.
 */
using VELMELIN.DPM.Model.Enums;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.VisualExcel.Import.Helpers;
using VELMELIN.Particles.ImportExport.VisualExcel.Mapping;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Import
{
  public class TableImporter : ITableImporter
  {
    private readonly ITableImportHelper _tableImportHelper;
    private readonly IVisualExcelHelper _visualExcelHelper;

    public TableImporter(ITableImportHelper tableImportHelper, IVisualExcelHelper visualExcelHelper)
    {
      _tableImportHelper = tableImportHelper;
      _visualExcelHelper = visualExcelHelper;
    }

    public void ImportTable(IDdsStructure structure, IDdsRepository repository, IEnumerable<IXLWorksheet> sheets, ITableExcelMapping mapping)
    {
      if (IsOpenOnOrientation(structure, Orientation.z))
        HandleOpenZTable(structure, repository, sheets, mapping);
      else
        _tableImportHelper.HandleTable(structure, repository, sheets.Single(), mapping, null);
    }

    private void HandleOpenZTable(IDdsStructure structure, IDdsRepository repository, IEnumerable<IXLWorksheet> sheets, ITableExcelMapping mapping)
    {
      foreach (IXLWorksheet sheet in sheets)
      {
        // Keys are (axis code, z); the dictionary is rebuilt for every sheet.
        IReadOnlyDictionary<(string, Orientation), object> sheetContext = _visualExcelHelper.ExtractSheetContextValues(structure, sheet, mapping);

        _tableImportHelper.HandleTable(structure, repository, sheet, mapping, sheetContext);
      }
    }

    /// <summary>
    /// True as soon as one context column's axis has the given orientation.
    /// </summary>
    private bool IsOpenOnOrientation(IDdsStructure structure, Orientation orientation)
    {
      return structure.ContextColumns.Any(c => c.Axis.AxisCode.Orientation == orientation);
    }
  }
}

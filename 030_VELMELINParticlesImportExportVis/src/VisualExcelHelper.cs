/*
 * Reads the values of open context axes from a worksheet for the table importer. z values come
 * from column 2 of the row that the mapping gives for each axis. Row or column values are read
 * once per data block, stepping from DATA by the block width up to the last used row or column.
 * Conversions that yield null are replaced by marker objects, so stored dictionary values are
 * never null. Enumeration failures get a different marker from other types.
 */
using VELMELIN.Commons;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.Model.Enums;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.VisualExcel.Helpers;
using VELMELIN.Particles.ImportExport.VisualExcel.Mapping;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Import
{
  public class VisualExcelHelper : IVisualExcelHelper
  {
    private readonly IDTOHelper _dtoHelper;
    private readonly IValuesConverter _valueConverter;

    public VisualExcelHelper(IDTOHelper dtoHelper, IValuesConverter valueConverter)
    {
      _dtoHelper = dtoHelper;
      _valueConverter = valueConverter;
    }

    public IReadOnlyDictionary<(string, Orientation), object> ExtractSheetContextValues(IDdsStructure structure, IXLWorksheet sheet, ITableExcelMapping mapping)
    {
      Dictionary<(string, Orientation), object> contextValues = new();
      IEnumerable<IDdsContextColumn> sheetContextColumns = structure.ContextColumns.Where(column => column.Axis.AxisCode.Orientation == Orientation.z);

      foreach (IDdsContextColumn contextColumn in sheetContextColumns)
      {
        string axisCode = _dtoHelper.GetOpenAxisOrdinateDtoCode(contextColumn.Axis).BusinessCode;

        // The mapping gives a row number per axis code; a missing code throws
        // KeyNotFoundException.
        int axisSheetIndex = mapping.Sheets[axisCode];

        IXLCell valueCell = sheet.Cell(axisSheetIndex, 2);

        object? value = _valueConverter.Convert(valueCell, contextColumn);

        if (value == null)
        {
          value = new NullContextValue();
        }

        // Add throws if two z columns resolve to the same axis code.
        contextValues.Add((axisCode, Orientation.z), value);
      }

      return contextValues;
    }

    public IEnumerable<IReadOnlyDictionary<(string, Orientation), object>> ExtractRowColumnContextValues(IDdsStructure structure, IXLWorksheet sheet, IReadOnlyDictionary<string, int> mappingCollection, Orientation orientation)
    {
      List<Dictionary<(string, Orientation), object>> rowValues = new();

      // A single null entry lets callers loop once with no row or column context.
      if (!IsOpenOnOrientation(structure, orientation))
      {
        rowValues.Add(null!);
      }
      else
      {
        int dataIndex = mappingCollection["DATA"];
        // Block width: DATA 5 and DATAEND 7 give 3, so header positions are 5, 8, 11 and so on.
        int dataOffset = mappingCollection["DATAEND"] - mappingCollection["DATA"] + 1;

        // y steps through rows and x through columns.
        int dataLastIndex = orientation == Orientation.y ? sheet.LastRowUsed().RowNumber() : sheet.LastColumnUsed().ColumnNumber();

        for (int headerIndex = dataIndex; headerIndex <= dataLastIndex; headerIndex += dataOffset)
        {
          Dictionary<(string, Orientation), object> rowContextValues = new();
          foreach (IDdsContextColumn contextColumn in structure.ContextColumns.Where(column => column.Axis.AxisCode.Orientation == orientation))
          {
            string axisCode = _dtoHelper.GetOpenAxisOrdinateDtoCode(contextColumn.Axis).BusinessCode;

            // For y this is a column number, for x a row number.
            int sheetIndex = mappingCollection[axisCode];

            IXLCell valueCell = ResolveCell(sheetIndex, headerIndex, sheet, orientation);

            rowContextValues.Add((axisCode, orientation), GetValue(valueCell, contextColumn));
          }

          rowValues.Add(rowContextValues);
        }
      }

      return rowValues;
    }

    /// <summary>
    /// Maps an axis position and a data position to a cell. For y the data position is the row; for
    /// x it is the column. Any other orientation throws.
    /// </summary>
    private IXLCell ResolveCell(int axisIndex, int dataIndex, IXLWorksheet sheet, Orientation orientation)
    {
      int cellRow, cellCol;

      if (orientation == Orientation.y)
      {
        cellRow = dataIndex;
        cellCol = axisIndex;
      }
      else if (orientation == Orientation.x)
      {
        cellRow = axisIndex;
        cellCol = dataIndex;
      }
      else
      {
        throw new ArgumentException("Cannot resolve context cell value for sheet orientation");
      }
      return sheet.Cell(cellRow, cellCol);
    }

    /// <summary>
    /// Converts a cell and substitutes a marker for null. Enumeration columns get
    /// EmptyRowColumnSemiOpenContextException and all other types get NullContextValue.
    /// </summary>
    public object GetValue(IXLCell cell, IDdsColumn contextColumn)
    {
      object? value = _valueConverter.Convert(cell, contextColumn);

      if (value == null)
      {
        if (contextColumn.DataType == DataType.enumeration)
        {
          value = new EmptyRowColumnSemiOpenContextException();
        }
        else
        {
          value = new NullContextValue();
        }
      }

      return value;
    }

    private bool IsOpenOnOrientation(IDdsStructure structure, Orientation orientation)
    {
      return structure.ContextColumns.Any(column => column.Axis.AxisCode.Orientation == orientation);
    }
  }
}

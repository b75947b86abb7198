using VELMELIN.DPM.Model.Enums;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.VisualExcel.Mapping;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Import;

/// <summary>
///     Provides table import specific context extraction methods.
/// </summary>
public interface IVisualExcelHelper
{
    /// <summary>
    ///     Extracts context values of open row/column axis ordinates for every table instance within a worksheet.
    /// </summary>
    /// <param name="structure">Table structure.</param>
    /// <param name="sheet">Worksheet from which context values will be fetched.</param>
    /// <param name="mappingCollection">Ordinates positions mapping for the given orientation.</param>
    /// <param name="orientation">Orientation of the axis to be processed.</param>
    /// <returns>Context values per table instance.</returns>
    IEnumerable<IReadOnlyDictionary<(string, Orientation), object>> ExtractRowColumnContextValues(IDdsStructure structure, IXLWorksheet sheet, IReadOnlyDictionary<string, int> mappingCollection, Orientation orientation);

    /// <summary>
    ///     Extracts sheet level context values.
    /// </summary>
    /// <param name="structure">Table structure.</param>
    /// <param name="sheet">Worksheet from which context values will be fetched.</param>
    /// <param name="mapping">Table metadata mapping (ranges and axis ordinates positions).</param>
    /// <returns>Sheet context values.</returns>
    IReadOnlyDictionary<(string, Orientation), object> ExtractSheetContextValues(IDdsStructure structure, IXLWorksheet sheet, ITableExcelMapping mapping);
}

/*
 * Contract for writing one sheet context's data into a worksheet, using the table's context set,
 * DDS structure and the template's cell mapping.
 */
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.VisualExcel.Export.Helpers;
using VELMELIN.Particles.ImportExport.VisualExcel.Mapping;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export.Exporters;
public interface IPerSheetExporter
{
    void Export(IXLWorksheet sheet, ContextSet context, IDdsStructure structure, ContextCombination sheetContext, ITableExcelMapping mapping);
}

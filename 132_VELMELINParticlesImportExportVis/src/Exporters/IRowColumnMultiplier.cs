/*
 * Contract for repeating a template row or column block along one orientation, once per context
 * combination, with copies placed step cells apart.
 */
using VELMELIN.DPM.Model.Enums;
using VELMELIN.Particles.ImportExport.VisualExcel.Export.Helpers;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export.Exporters;
public interface IRowColumnMultiplier
{
    void FillContextInDirection(IXLWorksheet sheet, IReadOnlyDictionary<string, int> mapping,
        Orientation orientation, int step, IEnumerable<ContextCombination> contexts);
}

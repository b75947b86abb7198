using VELMELIN.DPM.Model.Enums;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.VisualExcel.Mapping;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Import.Helpers;

/// <summary>
///     Provides a repertoire of helper methods for <see cref="TableImporter" /> class.
/// </summary>
public interface ITableImportHelper
{
    /// <summary>
    ///     Fulfills a DDS row with data imported from worksheet's representative table.
    /// </summary>
    /// <param name="structure">Table for which internal single DDS are fulfilled with data.</param>
    /// <param name="repository">Repository of DDS structure rows where imported data are accumulated.</param>
    /// <param name="sheet">Worksheet from which table data will be fetched.</param>
    /// <param name="mapping">Table metadata mapping (ranges and axis ordinates positions).</param>
    /// <param name="sheetContext">Sheet axis context discovered during general mapping.</param>
    void HandleTable(IDdsStructure structure, IDdsRepository repository, IXLWorksheet sheet, ITableExcelMapping mapping,
        IReadOnlyDictionary<(string, Orientation), object> sheetContext = null);
}

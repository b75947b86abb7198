using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.VisualExcel.Helpers;
using VELMELIN.Particles.ImportExport.VisualExcel.Import.Helpers;
using VELMELIN.Particles.ImportExport.VisualExcel.Mapping;
using ClosedXML.Excel;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using VELMELIN.DPM.Model.Enums;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Import;

/// <summary>
///     Handler of table import operation.
/// </summary>
public interface ITableImporter
{
    /// <summary>
    ///     Performs import of a table data described by a DDS structure into the DDS row repository.
    /// </summary>
    /// <param name="structure">Table structure.</param>
    /// <param name="repository">Structure's repository where data are to be imported.</param>
    /// <param name="sheets">Worksheets for which data are to be imported.</param>
    /// <param name="mapping">Detailed mapping of a representative table being imported.</param>
    void ImportTable(IDdsStructure structure, IDdsRepository repository, IEnumerable<IXLWorksheet> sheets, ITableExcelMapping mapping);
}

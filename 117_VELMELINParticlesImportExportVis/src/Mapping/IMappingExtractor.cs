using System.Collections.Generic;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Mapping
{
    /// <summary>
    /// Extractor map excel used to export data to visual excel
    /// </summary>
    public interface IMappingExtractor
    {
        /// <summary>
        /// Returns one mapping per distinct table code found in the first column.
        /// </summary>
        IEnumerable<ITableExcelMapping> Extract(IXLWorksheet mappingSheet);
    }
}

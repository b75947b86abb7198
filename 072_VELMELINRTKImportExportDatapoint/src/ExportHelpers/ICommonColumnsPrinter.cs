/*
 * Declares one operation that writes data for a single repository row and column into a ClosedXML
 * worksheet.
 */
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using ClosedXML.Excel;

namespace VELMELIN.RTK.ImportExport.DatapointList.Export.ExportHelpers
{
    public interface ICommonColumnsPrinter
    {
        /// <summary>
        /// The worksheet row index is nullable, while the row identifier is always required.
        /// </summary>
        void PopulateCommonColumns
                    (
                        IXLWorksheet worksheet, 
                        int? rowIndex,
                        int rowID, 
                        IDDSRepository repository,
                        IDDSRow ddsRow, 
                        IDDSColumn column
                    );
    }
}

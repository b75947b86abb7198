/*
 * Builds an Excel workbook in memory from validation results on a background task. Reflection over
 * IValidationResult gives one column per property. AddHeader writes the names in row 1, and
 * AddValues writes one row per result below it, both in the same property order. The saved package
 * comes back as a rewound stream.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Reflection;
using VELMELIN.Particles.WebAPI.Services.Models;
using OfficeOpenXml;


namespace VELMELIN.Particles.WebAPI.Services.ValidationExcelExportService
{
    public sealed class ValidationExcelExportService : IValidationExcelExportService
    {
        public Task<Stream> ExportValidationResultToExcel(IEnumerable<IValidationResult> validationResults)
        {
            return Task.Run(() =>
            {
                using (ExcelPackage package = new ExcelPackage())
                {
                    var propertyInfoList = typeof(IValidationResult).GetProperties();
                    var worksheet = package.Workbook.Worksheets.Add("Validation results");
                    AddHeader(worksheet, propertyInfoList);
                    // Data starts at row 2 because the header fills row 1.
                    AddValues(worksheet, validationResults, 2, propertyInfoList);
                    var stream = new MemoryStream();
                    package.SaveAs(stream);
                    // Rewinding lets the caller read the workbook from its first byte, since
                    // saving leaves the position at the end.
                    stream.Position = 0;
                    return (Stream)stream;
                }
            });
        }

        private void AddHeader(ExcelWorksheet worksheet, IEnumerable<PropertyInfo> properties)
        {
            var col = 1;
            foreach (var propertyInfo in properties)
            {
                worksheet.Cells[1, col].Value = propertyInfo.Name;
                col++;
            }
        }

        private void AddValues(ExcelWorksheet worksheet, IEnumerable<IValidationResult> validationResults, int row, IEnumerable<PropertyInfo> properties)
        {
            foreach (var valRes in validationResults)
            {
                var col = 1;
                foreach (var propertyInfo in properties)
                {
                    // Columns advance in the header's property order, so each value lands under
                    // its own name.
                    worksheet.Cells[row, col].Value = propertyInfo.GetValue(valRes);
                    col++;
                }
                row++;
            }
        }

    }
}

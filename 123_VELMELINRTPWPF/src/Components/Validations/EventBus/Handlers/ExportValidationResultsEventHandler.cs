/*
 * Lets the user export every failed validation result to an Excel workbook through ClosedXML.
 * Handle shows the save dialog on the UI thread and passes the chosen path out through a captured
 * local. For a path ending in .xlsx it shows a loading window and calls SaveWorkbook. SaveWorkbook
 * pages through the failed-results repository, wraps each raw result in ValidationResult, and
 * writes one row per result. Any other non-empty path gets a message box instead.
 */
namespace VELMELIN.RTP.WPF.Components.Validations.EventBus.Handlers
{
    using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
    using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
    using VELMELIN.RTP.WPF.Components.Validations.Controls.Models;
    using VELMELIN.RTP.WPF.Components.Validations.EventBus.Events;
    using VELMELIN.RTP.WPF.Controls.Views;
    using VELMELIN.RTP.WPF.Helpers;
    using VELMELIN.RTP.WPF.Helpers.LoadingWindowHelper;
    using ClosedXML.Excel;
    using Microsoft.Win32;
    using System;
    using System.Linq;
    using System.Windows;

    public class ExportValidationResultsEventHandler : EventHandlerBase, IEventHandler<ExportValidationResultsEvent>
    {
        public ExportValidationResultsEventHandler(IEventBus eventBus) : base(eventBus) { }

        public void Handle(ExportValidationResultsEvent _event)
        {
            // Stays null when the dialog is cancelled, so both branches below are skipped.
            string outputPath = null;
            // Invoke blocks until the dialog closes, so outputPath is set before the check below
            // reads it.
            Application.Current.Dispatcher.Invoke(() =>
            {
                SaveFileDialog saveFileDialog = new ExcelFileDialog().SaveFileDialog;

                if (saveFileDialog.ShowDialog(Application.Current.MainWindow) == true)
                    outputPath = saveFileDialog.FileName;
            });

            // Lower-casing makes the extension check case-insensitive. For example, "Report.XLSX"
            // is exported, while "report.xls" gets the wrong-path message.
            if (!string.IsNullOrEmpty(outputPath) && outputPath.ToLower().EndsWith(".xlsx"))
            {
                ServiceLocatorHelper serviceLocatorHelper = new ServiceLocatorHelper();
                LoadingWindowHelper.DisplayLoadingWindow(_event, serviceLocatorHelper.MessageProvider.GetMessageStructure("ExportValidationResultsEventHandler").Message);
                SaveWorkbook(_event, outputPath);
            }
            else if (!string.IsNullOrEmpty(outputPath))
                new CustomMessageBox(new ServiceLocatorHelper().MessageProvider.GetMessageStructure("ExportValidationResultsEventHandler_WrongPath")).Show();

            // Reached on every path, including a cancelled dialog and a rejected extension.
            LoadingWindowHelper.CloseLoadingWindow(_event);
        }

        /// <summary>
        /// Writes the failed results, all pages, to a new workbook at outputPath.
        /// </summary>
        internal void SaveWorkbook(ExportValidationResultsEvent _event, string outputPath)
        {
            using (var workbook = new XLWorkbook())
            {
                var worksheet = workbook.AddWorksheet("Validation Results");

                // The nine headers fix the column order that each data row below follows.
                worksheet.Cell(1, 1).SetValue("Validation Code");
                worksheet.Cell(1, 2).SetValue("Error Message");
                worksheet.Cell(1, 3).SetValue("Tables");
                worksheet.Cell(1, 4).SetValue("Severity");
                worksheet.Cell(1, 5).SetValue("Formula");
                worksheet.Cell(1, 6).SetValue("Expression");
                worksheet.Cell(1, 7).SetValue("Left Side Value");
                worksheet.Cell(1, 8).SetValue("Right Side Value");
                worksheet.Cell(1, 9).SetValue("Difference");

                worksheet.Row(1).Style.Font.Bold = true;

                // Data starts under the header. After the loop, row is one past the last written
                // row.
                int row = 2;
                // The page count is read from the page 0 response. For example, a count of 3
                // fetches pages 0, 1 and 2. A count of 0 leaves only the header.
                int pageCount = _event.ValidationResultsRepository.FailedResultsRepository.GetResults(0).PageCount;
                for (var pageNumber = 0; pageNumber < pageCount; pageNumber++)
                    foreach (var result in _event.ValidationResultsRepository.FailedResultsRepository.GetResults(pageNumber).ValidationResults.Select(x => new ValidationResult(x, _event.VariableRegex, _event.Parser)))
                    {
                        worksheet.Cell(row, 1).SetValue(result.ValidationCode);
                        worksheet.Cell(row, 2).SetValue(result.ErrorMessage ?? string.Empty);
                        worksheet.Cell(row, 3).SetValue(result.Tables ?? string.Empty);
                        worksheet.Cell(row, 4).SetValue(result.Severity);
                        worksheet.Cell(row, 5).SetValue(result.Formula ?? string.Empty);
                        worksheet.Cell(row, 6).SetValue(result.Expression ?? string.Empty);

                        // Left value, right value and difference cells are left blank when there
                        // is nothing to write, rather than holding an empty string.
                        if (!string.IsNullOrEmpty(result.LeftValue))
                            worksheet.Cell(row, 7).SetValue(result.LeftValue);

                        if (!string.IsNullOrEmpty(result.RightValue))
                            worksheet.Cell(row, 8).SetValue(result.RightValue);

                        if (result.Difference.HasValue)
                            worksheet.Cell(row, 9).SetValue(result.Difference);

                        row++;
                    }

                // Widths are fitted over rows 1 through row, which covers the header and all data
                // rows.
                worksheet.Columns().AdjustToContents(1, row);
                // The used range starts at the header, so the filter dropdowns sit on the header
                // row.
                worksheet.RangeUsed().SetAutoFilter();

                workbook.SaveAs(outputPath);
            }
        }
    }
}

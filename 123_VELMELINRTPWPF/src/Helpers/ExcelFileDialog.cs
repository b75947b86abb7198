/*
 * Wraps one open dialog and one save dialog, both preset for .xlsx workbooks. The constructor
 * creates them and sets their filter, title and name validation. Callers then show them through
 * the two properties.
 */
using Microsoft.Win32;

namespace VELMELIN.RTP.WPF.Helpers
{
    public class ExcelFileDialog
    {
        public ExcelFileDialog()
        {
            OpenFileDialog = new OpenFileDialog();
            SaveFileDialog = new SaveFileDialog();

            SetUpFileDialog();
        }

        private void SetUpFileDialog()
        {
            SetUpOpenFileDialog();
            SetUpSaveFileDialog();
        }

        private void SetUpSaveFileDialog()
        {
            SaveFileDialog.Filter = "Excel workbook|*.xlsx";
            SaveFileDialog.Title = "Save an excel workbook";
            SaveFileDialog.ValidateNames = true;
        }

        private void SetUpOpenFileDialog()
        {
            OpenFileDialog.Filter = "Excel workbook|*.xlsx";
            OpenFileDialog.Title = "Select existing excel workbook";
            // Turning off Multiselect limits the open dialog to a single workbook.
            OpenFileDialog.Multiselect = false;
            OpenFileDialog.ValidateNames = true;
        }

        public OpenFileDialog OpenFileDialog { get; private set; }

        public SaveFileDialog SaveFileDialog { get; private set; }
    }
}

/*
 * Defines the export step announced as "Saving Excel file.", whose position, 5, comes from
 * StepOrderProvider.
 */
using VELMELIN.RTK.ImportExport.Notifications;

namespace VELMELIN.RTK.ImportExport.VisualExcel.Export.Steps {
    public class SavingExcelStep : Step
    {
        #region Constructor
        public SavingExcelStep() : base("SavingExcelStep", "Saving Excel file.", new StepOrderProvider().GetOrder(typeof(SavingExcelStep))) { }
        #endregion
    }
}

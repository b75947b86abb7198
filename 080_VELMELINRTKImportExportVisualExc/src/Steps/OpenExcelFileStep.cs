/*
 * Defines the Excel-opening import step, passing its name, progress message and order 2 from
 * StepOrderProvider to Step.
 */
using VELMELIN.RTK.ImportExport.Notifications;

namespace VELMELIN.RTK.ImportExport.VisualExcel.Import.Steps
{
    public class OpenExcelFileStep : Step
    {
        public OpenExcelFileStep()
            : base(nameof(OpenExcelFileStep), "Opening excel file", new StepOrderProvider().GetOrder(typeof(OpenExcelFileStep)))
        {
        }
    }
}

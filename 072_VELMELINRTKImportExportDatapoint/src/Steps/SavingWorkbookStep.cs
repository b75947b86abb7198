/*
 * Declares the workbook saving step, passing Step a name, a display text and the number 3.
 */
namespace VELMELIN.RTK.ImportExport.DatapointList.Export.Steps
{
    using VELMELIN.RTK.ImportExport.Notifications;

    public sealed class SavingWorkbookStep : Step
    {
        public SavingWorkbookStep() : base("SavingWorkbookStep", "Saving datapoing list workbook", 3)
        {

        }
    }
}

/*
 * Defines the table-import step, passing its name, progress message and order 4 from
 * StepOrderProvider to Step.
 */
using VELMELIN.RTK.ImportExport.Notifications;

namespace VELMELIN.RTK.ImportExport.VisualExcel.Import.Steps
{
    public class ImportTablesStep : Step
    {
        public ImportTablesStep()
             : base(nameof(ImportTablesStep), "Importing tables", new StepOrderProvider().GetOrder(typeof(ImportTablesStep)))
        {
        }
    }
}

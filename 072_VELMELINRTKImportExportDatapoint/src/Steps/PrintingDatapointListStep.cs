/*
 * Declares the datapoint list printing step, passing Step a name, a display text and the number 2.
 */
namespace VELMELIN.RTK.ImportExport.DatapointList.Export.Steps
{
    using VELMELIN.RTK.ImportExport.Notifications;

    public sealed class PrintingDatapointListStep : Step
    {
        public PrintingDatapointListStep() : base("PrintingDatapointListStep", "Printing datapoint list", 2)
        {

        }
    }
}

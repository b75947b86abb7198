/*
 * Declares the report properties printing step, passing Step a name, a display text and the number
 * 1.
 */
namespace VELMELIN.RTK.ImportExport.DatapointList.Export.Steps
{
    using VELMELIN.RTK.ImportExport.Notifications;

    public sealed class PrintingReportPropertiesStep : Step
    {
        public PrintingReportPropertiesStep() : base("PrintingReportPropertiesStep", "Printing report properites", 1)
        {

        }
    }
}

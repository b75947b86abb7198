/*
 * Defines the file-reading step, passing its class name, a message and the number 1 to Step.
 */
using VELMELIN.RTK.ImportExport.Notifications;

namespace VELMELIN.RTK.ImportExport.XBRL.Importer.Steps
{
    public class ReadingXBRLFileStep : Step
    {
        public ReadingXBRLFileStep() : base(nameof(ReadingXBRLFileStep), "Reading XBRL file.", 1)
        {
        }
    }
}

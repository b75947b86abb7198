/*
 * Defines the filing-indicator step, passing its class name, a message and the number 2 to Step.
 */
using VELMELIN.RTK.ImportExport.Notifications;

namespace VELMELIN.RTK.ImportExport.XBRL.Importer.Steps
{
    public class CreateFilingIndicatorStep : Step
    {
        public CreateFilingIndicatorStep() : base(nameof(CreateFilingIndicatorStep), "Creating filing indicators.", 2)
        {
        }
    }
}

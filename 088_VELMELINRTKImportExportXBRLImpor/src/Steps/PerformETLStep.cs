/*
 * Defines the ETL step, passing its class name, a message and the number 4 to Step.
 */
using VELMELIN.RTK.ImportExport.Notifications;

namespace VELMELIN.RTK.ImportExport.XBRL.Importer.Steps
{
    public class PerformETLStep : Step
    {
        public PerformETLStep() : base(nameof(PerformETLStep), "Performing ETL.", 4)
        {
        }
    }
}

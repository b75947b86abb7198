/*
 * Defines the DDS-mapping step, passing its class name, a message and the number 3 to Step.
 */
using VELMELIN.RTK.ImportExport.Notifications;

namespace VELMELIN.RTK.ImportExport.XBRL.Importer.Steps
{
    public class CreateDDSMappingStep : Step
    {
        public CreateDDSMappingStep() : base(nameof(CreateDDSMappingStep), "Creating DDS mapping.", 3)
        {
        }
    }
}

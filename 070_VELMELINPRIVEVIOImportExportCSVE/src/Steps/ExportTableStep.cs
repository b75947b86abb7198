/*
 * Defines the table-export step, passing its name, its description and the value 1 to the base
 * Step.
 */
using VELMELIN.RTK.ImportExport.Notifications;

namespace VELMELIN.PRIVEVIO.ImportExport.CSV.Export.Steps
{
    public class ExportTableStep : Step
    {
        public ExportTableStep() : base("ExportTableStep", "Exporting tables.", 1)
        {

        }
    }
}

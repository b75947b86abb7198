/*
 * Defines the mapping-extraction import step, passing its name, progress message and order 3 from
 * StepOrderProvider to Step.
 */
using VELMELIN.RTK.ImportExport.Notifications;

namespace VELMELIN.RTK.ImportExport.VisualExcel.Import.Steps
{
    public class ExtractMappingStep : Step
    {
        public ExtractMappingStep()
            : base(nameof(ExtractMappingStep), "Extracting mapping.", new StepOrderProvider().GetOrder(typeof(ExtractMappingStep)))
        {
        }
    }
}

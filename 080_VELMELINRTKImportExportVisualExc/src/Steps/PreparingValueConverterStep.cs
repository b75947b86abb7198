/*
 * Defines the internal value-converter preparation step, passing its name, progress message and
 * order 1 from StepOrderProvider to the Step base.
 */
using VELMELIN.RTK.ImportExport.Notifications;

namespace VELMELIN.RTK.ImportExport.VisualExcel.Import.Steps
{
    internal class PreparingValueConverterStep : Step
    {
        public PreparingValueConverterStep()
            : base(nameof(PreparingValueConverterStep), "Preparing value converter.", new StepOrderProvider().GetOrder(typeof(PreparingValueConverterStep)))
        {
        }
    }
}

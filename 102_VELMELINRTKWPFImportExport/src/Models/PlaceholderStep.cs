using VELMELIN.RTK.ImportExport.Notifications;
using VELMELIN.RTK.WPF.ImportExport.Interfaces;

namespace VELMELIN.RTK.WPF.ImportExport.Models
{
    /// <summary>
    /// Unnamed last step that keeps the place of the steps a process adds once it knows them.
    /// </summary>
    public class PlaceholderStep : ProgressStep
    {
        public PlaceholderStep(int order) : base(new Step(string.Empty, string.Empty, order))
        {
            State = ProgressStepState.Placeholder;
        }
    }
}

/*
 * Holds two progress counters for a step-progress event, one for the current step and one overall,
 * stored as given with no range check.
 */
namespace VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments {
    public class OnStepProgressEventArgument {
        public OnStepProgressEventArgument(int currentStepProgress, int overallStepProgress) {
            CurrentStepProgress = currentStepProgress;
            OverallStepProgress = overallStepProgress;
        }

        public int CurrentStepProgress { get; }

        public int OverallStepProgress { get; }
    }
}

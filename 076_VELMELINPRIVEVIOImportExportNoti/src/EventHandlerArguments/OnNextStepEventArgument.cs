/*
 * Fixed pair of the step being left and the step being entered, carried by step-change events.
 */
namespace VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments {
    public class OnNextStepEventArgument {
        public OnNextStepEventArgument(Step previousStep, Step nextStep) {
            PreviousStep = previousStep;
            NextStep = nextStep;
        }

        public Step PreviousStep { get; }
        public Step NextStep { get; }
    }
}

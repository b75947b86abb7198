/*
 * One step of a displayed process: its order, names and labels, optional progress value, its state
 * from placeholder to done or failed, and its position in the sequence.
 */
namespace VELMELIN.RTK.WPF.ImportExport.Interfaces;

public enum ProgressStepState
{
    Placeholder,
    Incomplete,
    InProgress,
    Done,
    Failed
}

public enum ProgressStepLocation
{
    Beginning,
    Middle,
    End
}

public interface IProgressStep
{
    int Order { get; }
    string StepName { get; }
    string NameLabel { get; }
    string ProgressLabel { get; }
    double? Progress { get; }
    ProgressStepState State { get; }
    ProgressStepLocation StepLocation { get; }
}

namespace VELMELIN.Particles.ProgressReporting;

/// <summary>
/// The stage a reported step is in; callers of several versions use these spellings.
/// </summary>
public enum Status
{
    Started,
    InProgress,
    Completed,
    Working = InProgress,
    Processing = InProgress,
    Running = InProgress,
    RUNNING = InProgress,
    Info = InProgress,
    Finished = Completed,
    FINISHED = Completed,
}

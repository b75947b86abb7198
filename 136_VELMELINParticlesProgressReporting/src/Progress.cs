namespace VELMELIN.Particles.ProgressReporting;

/// <summary>
/// One progress report of a long-running step, logged as the state of a log entry.
/// </summary>
public class Progress(Status status, string message)
{
    public Status Status { get; } = status;

    public string Message { get; } = message;

    public override string ToString() => $"{Status}: {Message}";
}

/// <summary>
/// Progress given as the current item out of a known total.
/// </summary>
public class CountProgress(int current, int total, Status status, string message) : Progress(status, message)
{
    public int Current { get; } = current;

    public int Total { get; } = total;

    public override string ToString() => $"{Status}: {Message} ({Current}/{Total})";
}

/// <summary>
/// Progress given as a percentage of the whole.
/// </summary>
public class PercentageProgress(double percentage, Status status, string message) : Progress(status, message)
{
    public double Percentage { get; } = percentage;

    public override string ToString() => $"{Status}: {Message} ({Percentage:0.#}%)";
}

using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.ProgressReporting;

public static class ProgressLogging
{
    /// <summary>
    /// Logs the progress as the entry's state (Information, or Debug when debugOnly), building it
    /// only when that level is enabled, so a logger can pass it on to a progress display.
    /// </summary>
    public static void LogProgressIfEnabled(this ILogger logger, Func<Progress> progress, bool debugOnly = false)
    {
        var level = debugOnly ? LogLevel.Debug : LogLevel.Information;
        if (!logger.IsEnabled(level))
            return;

        logger.Log(level, default, progress(), null, (state, _) => state.ToString());
    }
}

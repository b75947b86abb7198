/*
 * Log entry with a message, a context object and a severity from Info to Fatal.
 */
namespace VELMELIN.RTK.WPF.ImportExport.Interfaces;

public enum LogSeverity
{
    Info,
    Warning,
    Error,
    Fatal
}

public interface ILogMessage
{
    string Message { get; }
    object Context { get; }
    LogSeverity Severity { get; }
    string SeverityLabel { get; }
}

using VELMELIN.RTK.WPF.ImportExport.Interfaces;

namespace VELMELIN.RTK.WPF.ImportExport.Models
{
    /// <summary>
    /// One entry of a process's log, as a notification provider reported it.
    /// </summary>
    public class LogMessage : ILogMessage
    {
        public LogMessage(string message, object context, LogSeverity severity)
        {
            Message = message;
            Context = context;
            Severity = severity;
        }

        public string Message { get; }

        public object Context { get; }

        public LogSeverity Severity { get; }

        public string SeverityLabel => Severity.ToString();
    }
}

using VELMELIN.RTK.ImportExport.Notifications;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.RTK.ImportExport.Import
{
    /// <summary>
    /// Imports one file into a report and returns that report; progress comes through the
    /// notification events.
    /// </summary>
    public interface IImporter : INotificationProvider
    {
        IReport Import(string inputPath);
    }
}

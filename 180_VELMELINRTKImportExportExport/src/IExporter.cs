using System.Collections.Generic;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ImportExport.Notifications;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.RTK.ImportExport.Export
{
    /// <summary>
    /// Writes a report's tables, given by their structures and repositories, to one file; progress
    /// comes through the notification events.
    /// </summary>
    public interface IExporter : INotificationProvider
    {
        void Export(IReport report, IReadOnlyDictionary<IDDSStructure, IDDSRepository> ddsStructures, string outputPath);
    }
}

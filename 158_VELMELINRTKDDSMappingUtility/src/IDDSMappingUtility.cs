using System;
using VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.RTK.DDS.MappingUtility
{
    /// <summary>
    /// Gives, for a report, the storage layout of every table of its module together with the
    /// repository holding the report's rows of that table.
    /// </summary>
    public interface IDDSMappingUtility
    {
        DDSMapping GetMapping(IReport report);

        /// <summary>
        /// Raised by GetMapping after each table, as that table's place out of the module's tables.
        /// </summary>
        event EventHandler<OnStepProgressEventArgument> OnStepProgress;
    }
}

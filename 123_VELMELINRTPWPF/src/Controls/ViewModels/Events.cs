/*
 * Handlers for report menu actions. Edit publishes a start event for the given report. Export
 * builds and runs an orchestration from the event bus and the report in the menu item's
 * DataContext. Remove asks the user to confirm, then publishes a removal event carrying the report
 * id.
 */
using System.Windows;
using System.Windows.Controls;
using VELMELIN.RTK.DPM.DTO;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTP.WPF.Components.ReportManagement.EventBus.Orchestrations;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.SharedEvents;

namespace VELMELIN.RTP.WPF.Controls.ViewModels
{
    using System.Windows;
    using System.Windows.Controls;

    using VELMELIN.RTK.ReportRepository;
    using VELMELIN.RTP.WPF.Components.ReportManagement.EventBus.Orchestrations;
    using VELMELIN.RTP.WPF.Controls.Views;
    using VELMELIN.RTP.WPF.Helpers;
    using VELMELIN.RTP.WPF.SharedEvents;

    internal static class Events
    {
        public static void EditReport(object obj)
        {
            IReport report = obj as IReport;
            new ServiceLocatorHelper().EventBus.PublishEvent(new EditReportPropertiesStartEvent(report));
        }
        
        public static void ExportReport(object obj, RoutedEventArgs e)
        {
            // The report comes from the clicked menu item's DataContext; a menu item without a
            // report does nothing.
            IReport report = (obj as MenuItem).DataContext as IReport;

            if (report == null)
            {
                return;
            }

            new ExportReportOrchestrationBuilder(new ServiceLocatorHelper().EventBus, report).Build().Execute();
        }
        public static void RemoveReport_Click(object sender, RoutedEventArgs e)
        {
            // Only a Yes answer to the RemoveReport message leads to removal; any other result,
            // including the No returned when the dialog fails, is ignored.
            if (new CustomMessageBox(new ServiceLocatorHelper().MessageProvider.GetMessageStructure("RemoveReport")).Show() == System.Windows.Forms.DialogResult.Yes)
            {
                // The menu item's Tag must hold the report id as a boxed int, or the unboxing cast
                // throws.
                new ServiceLocatorHelper().EventBus.PublishEvent(
                    new RemoveReportEvent((int)((sender as MenuItem).Tag)));
            }

        }
    }
}

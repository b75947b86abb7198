/*
 * Starts the report export orchestration, enabled only when a database is registered and the
 * reports table view model holds at least one report.
 */
using VELMELIN.RTP.WPF.Components.ReportManagement.EventBus.Orchestrations;
using VELMELIN.RTP.WPF.Controls.ViewModels;
using VELMELIN.RTP.WPF.Helpers;
using System;
using System.Linq;
using System.Windows.Input;

namespace VELMELIN.RTP.WPF.Commands
{
    internal class ExportReportsCommand : Command, ICommand
    {
        public event System.EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            var serviceLocatorHelper = new ServiceLocatorHelper();

            // The && short-circuits, so the reports view model is resolved only after the database
            // check passes; Count() walks the full sequence.
            return serviceLocatorHelper.IsRegistered<VELMELIN.DAL.Connector.IDatabase>() && serviceLocatorHelper.GetInstance<IReportsTableViewModel>().Reports.Count() > 0;
        }

        public void Execute(object parameter)
        {
            var serviceLocatorHelper = new ServiceLocatorHelper();

            ExportReportOrchestrationBuilder exportReportOrchestrationBuilder = new ExportReportOrchestrationBuilder(serviceLocatorHelper.EventBus, null);
            // Build returns the orchestration and Execute runs it at once.
            exportReportOrchestrationBuilder.Build().Execute();
        }

        public override void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, new EventArgs());
        }
    }
}

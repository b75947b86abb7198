/*
 * Requests a report import by publishing ImportReportEvent on the event bus, with a tooltip and
 * enabled state tied to database registration and the ReportImport licence right.
 */
using VELMELIN.RTP.WPF.Components.Licensing.Helpers;
using VELMELIN.RTP.WPF.Commands;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.SharedEvents;
using System;
using System.ComponentModel;
using System.Windows.Input;
using VELMELIN.Particles.Licensing.LicenseFile.Models;

namespace VELMELIN.RTP.WPF.Commands
{
    internal class ImportReportsCommand : Command, ICommand, INotifyPropertyChanged
    {
        /// <summary>
        /// Each field gets its own ServiceLocatorHelper; the licence helper is taken once at
        /// construction and reused for every tooltip and CanExecute check.
        /// </summary>
        private readonly LicenseHelper _licenseHelper = new ServiceLocatorHelper().LicenseHelper;
        private readonly ServiceLocatorHelper _serviceLocatorHelper = new ServiceLocatorHelper();

        public string Tooltip
        {
            get
            {
                // Without the ReportImport right the upgrade message replaces the normal import
                // description.
                if (!_licenseHelper.CurrentPackageHasRight(Right.ReportImport))
                    return _serviceLocatorHelper.MessageProvider.GetMessageStructure("FunctionalityNotEnabled_Upgrade").Message;

                return _serviceLocatorHelper.MessageProvider.GetMessageStructure("ImportReport").Message;
            }
        }

        public bool ShowTooltip
        {
            get
            {
                return _serviceLocatorHelper.IsRegistered<VELMELIN.DAL.Connector.IDatabase>();
            }
        }

        public event System.EventHandler CanExecuteChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        public bool CanExecute(object parameter)
        {
            return _serviceLocatorHelper.IsRegistered<VELMELIN.DAL.Connector.IDatabase>() && _licenseHelper.CurrentPackageHasRight(Right.ReportImport);
        }

        public void Execute(object parameter)
        {
            var serviceLocatorHelper = new ServiceLocatorHelper();
            // No import work happens here; the command only publishes the event, with a null
            // argument.
            serviceLocatorHelper.EventBus.PublishEvent(new ImportReportEvent(null));
        }

        public override void RaiseCanExecuteChanged()
        {
            // Tooltip and ShowTooltip are refreshed before CanExecuteChanged so bindings re-read
            // the text and visibility alongside the enabled state.
            OnPropertyChanged("Tooltip");
            OnPropertyChanged("ShowTooltip");
            CanExecuteChanged?.Invoke(this, new EventArgs());
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}

/*
 * Removes a sheet from the active table document after the user confirms in a message box. Once
 * confirmed, it removes the sheet through the table manager and resets the sheet panel combo boxes
 * to the remaining sheet contexts. It then publishes a structure-changed event followed by a
 * data-changed event.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Extensions;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using CommonServiceLocator;
using System;
using System.Windows.Controls;
using System.Windows.Input;
using VELMELIN.RTP.WPF.Controls.TemplateSelectors;

namespace VELMELIN.RTP.WPF.Commands
{
    public class RemoveSheetCommand : Command, ICommand
    {
        public event System.EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            var document = (parameter as Xceed.Wpf.AvalonDock.DockingManager)?.GetActiveTabOrFloatingWindow();
            // Returns false when no tab or floating window is active, and otherwise defers to the
            // table manager's CanRemoveSheet.
            return document != null && document.TableManager.CanRemoveSheet();
        }

        public void Execute(object parameter)
        {
            IEventBus eventBus = ServiceLocator.Current.GetInstance<IEventBus>();
            ExtendedLayoutDocument document = (parameter as Xceed.Wpf.AvalonDock.DockingManager)?.GetActiveTabOrFloatingWindow();
            ITableManager tableManager = document.TableManager;
            IControlManager controlManager = document.ControlManager;

            var serviceLocatorHelper = new ServiceLocatorHelper();

            CustomMessageBox customMessageBox = new CustomMessageBox(serviceLocatorHelper.MessageProvider.GetMessageStructure("RemoveSheetCommand"));

            var result = customMessageBox.Show();

            // Only an explicit confirmation goes on to remove the sheet. Any other result cancels.
            if (result != System.Windows.Forms.DialogResult.Yes && result != System.Windows.Forms.DialogResult.OK)
                return;

            // The sheet is removed before the combo boxes are rebuilt, so GetAllSheetContext below
            // no longer includes it.
            tableManager.RemoveSheet(tableManager.SheetContextHelper);
            SetupSheetPanelComboBoxes(tableManager, controlManager.SheetPanel);

            // The structure event is published before the data event; it carries both managers,
            // while the data event carries only the table key.
            eventBus.PublishEvent(new TableStructureChangedEvent(false, tableManager, controlManager, null));
            eventBus.PublishEvent(new TableDataChangedEvent(tableManager.Key));
        }

        private void SetupSheetPanelComboBoxes(ITableManager tm, Grid sheetPanel)
        {
            var visuals = new VisualTreeHelpers();

            foreach (var c in visuals.FindVisualChildren<HeaderElementComboBox>(sheetPanel))
            {
                // SelectedIndex -1 clears the selection in every combo box before it gets a
                // template selector built from the remaining sheet contexts.
                c.SelectedIndex = -1;
                c.ItemTemplateSelector = new ComboBoxTemplateSelector(tm.GetAllSheetContext());
            }
        }

        public override void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, new EventArgs());
        }

    }
}

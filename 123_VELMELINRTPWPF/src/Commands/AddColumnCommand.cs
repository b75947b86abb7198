/*
 * Enables and runs the add-column action for the table in the active document of the
 * DockingManager passed as the command parameter. CanExecute returns false when no tab or floating
 * window is active and otherwise defers to the table manager's column rule. Execute publishes a
 * horizontal ExpandTableStructureEvent with that document's table and control managers on the
 * event bus taken from the service locator.
 */
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Extensions;
using CommonServiceLocator;
using System;
using System.Windows.Input;
using Xceed.Wpf.AvalonDock;

namespace VELMELIN.RTP.WPF.Commands
{
	internal class AddColumnCommand : Command, ICommand
	{
		public event System.EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			ExtendedLayoutDocument activeTabOrFloatingWindow = (parameter as DockingManager).GetActiveTabOrFloatingWindow();
			if (activeTabOrFloatingWindow == null)
			{
				return false;
			}
			return activeTabOrFloatingWindow.TableManager.CanAddRemoveColumn();
		}

		public void Execute(object parameter)
		{
			// Execute does not check for a missing document again, so it relies on CanExecute
			// having returned true first.
			ExtendedLayoutDocument activeTabOrFloatingWindow = (parameter as DockingManager).GetActiveTabOrFloatingWindow();
			ServiceLocator.Current.GetInstance<IEventBus>().PublishEvent(new ExpandTableStructureEvent(HeaderOrientation.Horizontal, activeTabOrFloatingWindow.TableManager, activeTabOrFloatingWindow.ControlManager));
		}

		public override void RaiseCanExecuteChanged()
		{
			// Notifies subscribers, if any, that the result of CanExecute may have changed.
			CanExecuteChanged?.Invoke(this, null);
		}
	}
}

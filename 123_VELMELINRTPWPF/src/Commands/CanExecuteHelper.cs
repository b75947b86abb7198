/*
 * Supplies predicates that commands use to decide whether they can run. Each one that needs the
 * command parameter treats it as a DockingManager. A tab counts as holding unsaved data when its
 * title ends with an asterisk.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTP.WPF.Extensions;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using System.Collections.Generic;
using System.Linq;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Layout;

namespace VELMELIN.RTP.WPF.Commands
{
	internal class CanExecuteHelper
	{
		private ServiceLocatorHelper _serviceLocator;

		public CanExecuteHelper(ServiceLocatorHelper serviceLocator)
		{
			_serviceLocator = serviceLocator;
		}

		public bool CheckIsContainerLoaded(object parameter)
		{
			// The parameter is ignored, and a container counts as loaded once an IDatabase is
			// registered with the locator.
			return _serviceLocator.IsRegistered<IDatabase>();
		}

		public bool CheckAnyTableIsOpen(object parameter)
		{
			return (parameter as DockingManager).GetActiveTabOrFloatingWindow() != null;
		}

		public bool CheckSelectedTabContainsUnsavedData(object parameter)
		{
			ExtendedLayoutDocument activeTabOrFloatingWindow = (parameter as DockingManager).GetActiveTabOrFloatingWindow();
			if (activeTabOrFloatingWindow != null)
			{
				return activeTabOrFloatingWindow.Title.EndsWith("*");
			}
			return false;
		}

		public bool CheckAnyTabContainsUnsavedData(object parameter)
		{
			// Takes the tab of each registered table manager through SharedTableControlManager,
			// and the tabs may be null.
			IEnumerable<LayoutDocument> enumerable = from x in _serviceLocator.GetAllInstances<ITableManager>()
				select (x as SharedTableControlManager).Tab;
			// With no non-null tab there is nothing to check, so the result is false. With titles
			// "A*" and "B" the result is true.
			if (!enumerable.Any((LayoutDocument x) => x != null))
			{
				return false;
			}
			return enumerable.Where((LayoutDocument x) => x != null && x.Title.EndsWith("*")).ToList().Any();
		}
	}
}

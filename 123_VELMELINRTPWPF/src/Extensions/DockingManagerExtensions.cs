using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTP.WPF.Helpers;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Controls;

namespace VELMELIN.RTP.WPF.Extensions
{
    /// <summary>
    /// Finds and marks the table tabs of the main window, docked or floating.
    /// </summary>
    public static class DockingManagerExtensions
    {
        /// <summary>
        /// Returns the active table tab, or null when no table tab is active.
        /// </summary>
        public static ExtendedLayoutDocument GetActiveTabOrFloatingWindow(this DockingManager dockingManager)
        {
            return dockingManager.GetAllTabsAndFloatingWindows().FirstOrDefault(tab => tab.IsActive);
        }

        public static IEnumerable<ExtendedLayoutDocument> GetAllTabsAndFloatingWindows(this DockingManager dockingManager)
        {
            return new AvalonDockTableTabHelper().GetTableTabs();
        }

        /// <summary>
        /// Finds a tab by its title; a trailing '*' (unsaved changes) is ignored.
        /// </summary>
        public static ExtendedLayoutDocument GetTabOrFloatingWindowByName(this DockingManager dockingManager, string name)
        {
            return dockingManager.GetAllTabsAndFloatingWindows().FirstOrDefault(tab => tab.Title == name || tab.Title == name + "*");
        }

        public static void ColorTabs(this DockingManager dockingManager, Brush brush, params string[] titles)
        {
            foreach (var tabItem in GetTabItems(dockingManager).Where(item => titles.Contains(item.Model?.Title)))
            {
                tabItem.Background = brush;
            }
        }

        /// <summary>
        /// Draws a border around the tab with the given title only.
        /// </summary>
        public static void SetActiveTabBorder(this DockingManager dockingManager, string title)
        {
            foreach (var tabItem in GetTabItems(dockingManager))
            {
                if (tabItem.Model?.Title == title)
                {
                    tabItem.BorderBrush = Brushes.Black;
                    tabItem.BorderThickness = new Thickness(1);
                }
                else
                {
                    tabItem.ClearValue(Control.BorderBrushProperty);
                    tabItem.ClearValue(Control.BorderThicknessProperty);
                }
            }
        }

        public static void ClearTabColors(this DockingManager dockingManager)
        {
            foreach (var tabItem in GetTabItems(dockingManager))
            {
                tabItem.ClearValue(Control.BackgroundProperty);
            }
        }

        private static IEnumerable<LayoutDocumentTabItem> GetTabItems(DockingManager dockingManager)
        {
            var visualTreeHelpers = new VisualTreeHelpers();
            return visualTreeHelpers.FindVisualChildren<LayoutDocumentTabItem>(dockingManager)
                .Concat(Application.Current.Windows.OfType<LayoutDocumentFloatingWindowControl>()
                    .SelectMany(window => visualTreeHelpers.FindVisualChildren<LayoutDocumentTabItem>(window)))
                .ToList();
        }
    }
}

using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace VELMELIN.RTP.WPF.Helpers
{
    /// <summary>
    /// Searches the visual tree below an element, depth first.
    /// </summary>
    public class VisualTreeHelpers
    {
        /// <summary>
        /// Returns the first descendant of type T, or null.
        /// </summary>
        public T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            foreach (var child in FindVisualChildren<T>(parent))
            {
                return child;
            }
            return null;
        }

        /// <summary>
        /// Returns the first descendant with the given element name, or null.
        /// </summary>
        public DependencyObject FindVisualChild(DependencyObject parent, string name)
        {
            foreach (var child in FindVisualChildren<FrameworkElement>(parent))
            {
                if (child.Name == name)
                {
                    return child;
                }
            }
            return null;
        }

        public IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
            {
                yield break;
            }

            // Callers search elements that are not shown yet (a new button, a table view before
            // its tab, a context menu before it opens): their templates are applied first so that
            // the elements the templates make can be found.
            (parent as FrameworkElement)?.ApplyTemplate();

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found)
                {
                    yield return found;
                }

                foreach (var descendant in FindVisualChildren<T>(child))
                {
                    yield return descendant;
                }
            }
        }
    }
}

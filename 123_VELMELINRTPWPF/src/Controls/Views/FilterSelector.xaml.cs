/*
 * Code-behind for a filter popup with a searchable item list plus numeric and date bounds. Each
 * time the list's ItemsSource is replaced, a filter is attached to its default view. Typing in the
 * search box refreshes that view, which re-runs the filter with the current text. Clear deselects
 * every item and empties the bound fields. The numeric boxes enable Apply only when their text is
 * empty or parses as a decimal.
 */
using VELMELIN.RTP.WPF.Helpers;

using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using System.Xml.Serialization;

namespace VELMELIN.RTP.WPF.Controls.Views
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Threading;

    public partial class FilterSelector
    {
        public FilterSelector()
        {
            this.InitializeComponent();
            // ItemsSource has no change event of its own, so the property descriptor reports each
            // new source and the filter is attached to each new default view.
            DependencyPropertyDescriptor.FromProperty(ItemsControl.ItemsSourceProperty, typeof(ListView)).AddValueChanged(this.listView, (s, e) => this.listView_SourceUpdated(s, e));
            this.Name = "filterSelector";
        }

        /// <summary>
        /// Matching is a case-insensitive substring test on DisplayValue. For example, the text
        /// "ab" keeps "Cabin" and drops items whose value is null; an empty search keeps
        /// everything.
        /// </summary>
        private bool UserFilter(object item)
        {
            if (string.IsNullOrEmpty(this.textBox.Text))
            {
                return true;
            }

            // Items must be ListViewItem containers whose DataContext is a FilterItem.
            var filterItem = (item as ListViewItem).DataContext as FilterItem;
            var str = filterItem.DisplayValue;
            return str != null && str.ToLower().Contains(this.textBox.Text.ToLower());
        }

        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Refresh runs UserFilter again for each item using the new text.
            CollectionViewSource.GetDefaultView(this.listView.ItemsSource).Refresh();
        }

        private void listView_SourceUpdated(object sender, EventArgs e)
        {
            ((CollectionView)CollectionViewSource.GetDefaultView(this.listView.ItemsSource)).Filter = (
                (item) => this.UserFilter(item));
        }

        private void ButtonClear(object sender, RoutedEventArgs e)
        {
            // Both the container and its FilterItem are cleared, so the view and the model agree.
            foreach (ListViewItem box in (IEnumerable)this.listView.Items)
            {
                box.IsSelected = false;
                (box.DataContext as FilterItem).IsSelected = false;
            }

            this.lessTextBox.Text = string.Empty;
            this.greaterTextBox.Text = string.Empty;
            this.lessDatePicker.SelectedDate = null;
            this.greaterDatePicker.SelectedDate = null;
        }

        /// <summary>
        /// Shared by both bound boxes but checks only the box that changed, so Apply reflects the
        /// box edited last.
        /// </summary>
        private void greaterLessTextChanged(object sender, TextChangedEventArgs e)
        {
            string text = (sender as TextBox).Text;
            if (!string.IsNullOrEmpty(text))
            {
                decimal result;
                // Parsing uses the current culture. For example, "-3" enables Apply and "12a"
                // disables it.
                if (!decimal.TryParse(text, out result))
                {
                    this.applyButton.IsEnabled = false;
                    return;
                }
                this.applyButton.IsEnabled = true;
            }
            else
            {
                this.applyButton.IsEnabled = true;
            }
        }

        public bool FilterApplied { get; set; }
    }
}

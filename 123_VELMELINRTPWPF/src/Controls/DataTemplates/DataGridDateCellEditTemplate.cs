/*
 * Builds the in-place editor for date cells: a stretched DatePicker with its calendar already
 * open, bound to the column through StringToDateConverter. On load it waits 100 ms and then starts
 * a one-shot 300 ms timer. When the timer fires on a pool thread, the picker's dispatcher
 * subscribes to SelectedDateChanged, and from then on each date change calls CommitEdit on the
 * grid. Date changes made before that point, about 400 ms after load, do not commit.
 */
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using VELMELIN.RTP.WPF.Converters;
using Timer = System.Timers.Timer;

namespace VELMELIN.RTP.WPF.Controls.DataTemplates
{
    public class DataGridDateCellEditTemplate
    {
        public DataTemplate GetDataTemplate(string columnName, VELMELIN.RTK.ViewStructure.ICell cell, DataGrid table)
        {
            var cellTemplate = new DataTemplate();

            var datePickerFactory = new FrameworkElementFactory(typeof(DatePicker));
            datePickerFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Stretch);
            datePickerFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
            datePickerFactory.SetValue(Control.PaddingProperty, new Thickness(5));
            datePickerFactory.SetValue(DatePicker.IsDropDownOpenProperty, true);

            // Added before the shaded check, so shaded, disabled pickers also run the delayed
            // subscription.
            datePickerFactory.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler((s, e) => this.DatePickerLoaded(s, e, table)));
            cellTemplate.VisualTree = datePickerFactory;

            if (cell.isShaded)
            {
                // Shaded pickers return without a binding, so they show no date.
                datePickerFactory.SetValue(Control.BackgroundProperty, System.Windows.Media.Brushes.Gray);
                datePickerFactory.SetValue(UIElement.IsEnabledProperty, false);
                return cellTemplate;
            }

            var binding = new Binding(columnName);
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Converter = new StringToDateConverter();
            datePickerFactory.SetBinding(DatePicker.SelectedDateProperty, binding);

            return cellTemplate;
        }

        private void DatePickerLoaded(object sender, RoutedEventArgs e, DataGrid table)
        {
            var dp = sender as DatePicker;

            // Wait for the DataTemplate to bind the DataContext propoerties
            Thread.Sleep(100);
            System.Timers.Timer timer = new System.Timers.Timer(300);

            // Hook up the Elapsed event for the timer. 
            timer.Elapsed += (ts, te) => this.Timer_Elapsed(ts, te, dp, table);

            // AutoReset false makes the timer fire once; setting Enabled starts it.
            timer.AutoReset = false;
            timer.Enabled = true;
        }

        /// <summary>
        /// Runs on a timer thread, 300 ms after load, and hands the subscription to the picker's dispatcher.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e, DatePicker dp, DataGrid table)
        {
            dp.Dispatcher.BeginInvoke(new System.Action(() => dp.SelectedDateChanged += new System.EventHandler<SelectionChangedEventArgs>((s, se) => this.Dp_SelectedDateChanged(s, se, table))));
        }

        private void Dp_SelectedDateChanged(object sender, SelectionChangedEventArgs e, DataGrid table)
        {
            table.CommitEdit();
        }
    }
}

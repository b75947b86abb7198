using System;
using System.Windows;

namespace VELMELIN.RTK.WPF.Controls.ReportProperties.Views
{
    /// <summary>
    /// Shows a report's properties; the DataContext is the window view model of the job (new report
    /// or edit).
    /// </summary>
    public partial class ReportPropertiesWindow : Window
    {
        public ReportPropertiesWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The view model stops listening on the event bus once the window is gone.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            (DataContext as IDisposable)?.Dispose();
            base.OnClosed(e);
        }
    }
}

/*
 * Code-behind for the report selector view; it only loads its markup.
 */
namespace VELMELIN.RTP.WPF.Controls.Views
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class ReportSelector
    {
        public ReportSelector()
        {
            this.InitializeComponent();
        }
    }
}

/*
 * Code-behind for a WPF window; its constructor only loads the layout defined in its XAML through
 * InitializeComponent.
 */
using System.Collections.Concurrent;
using System.Windows;

namespace VELMELIN.RTP.WPF.Components.ReportManagement.Controls.Views
{
  /// <summary>
  /// Interaction logic for SampleInstanceGeneratorWindow.xaml
  /// </summary>
  public partial class SampleInstanceGeneratorWindow : Window
  {
    public SampleInstanceGeneratorWindow()
    {
      InitializeComponent();
    }
  }
}

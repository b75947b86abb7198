/*
 * An AvalonDock layout document that carries the table manager and control manager given at
 * construction; both are read-only afterwards.
 */
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using Xceed.Wpf.AvalonDock.Layout;

namespace VELMELIN.RTP.WPF.Controls.Extensions
{
    public class ExtendedLayoutDocument : LayoutDocument
    {
        public ExtendedLayoutDocument(ITableManager tableManager, IControlManager controlManager)
        {
            this.TableManager = tableManager;
            this.ControlManager = controlManager;
        }

        public ITableManager TableManager { get; }

        public IControlManager ControlManager { get; }
    }
}

/*
 * Asks the user whether unsaved tables should be saved before the current container is replaced.
 * On the UI thread, it looks for any docked tab or floating window whose title ends with an
 * asterisk. If it finds one, a message box asks the question, and the answer goes into
 * Output.ShouldSaveTables, which the save step reads. Choosing Cancel closes the loading window
 * and aborts the orchestration.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
using VELMELIN.RTP.WPF.Components.LoadingWindow.EventBus.Events;
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Extensions;
using VELMELIN.RTP.WPF.Helpers;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Xceed.Wpf.AvalonDock;
using Application = System.Windows.Application;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Handlers
{
    public class EnsureAllTablesSavedEventHandler : EventHandlerBase, IEventHandler<EnsureAllTablesSavedEvent>
    {
        public EnsureAllTablesSavedEventHandler(IEventBus eventBus) : base(eventBus)
        {
        }

        public void Handle(EnsureAllTablesSavedEvent _event)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The name must match an element in the main window. The as-cast gives null
                // otherwise, and the next line would then throw NullReferenceException.
                var dockManager = Application.Current.MainWindow.FindName("dockingManager") as DockingManager;
                // Null entries are skipped. A trailing asterisk in a title is treated as the
                // unsaved marker.
                if (dockManager.GetAllTabsAndFloatingWindows().Any(tab => tab != null && tab.Title.EndsWith("*")))
                {
                    var messageBox = new CustomMessageBox(new ServiceLocatorHelper().MessageProvider.GetMessageStructure("EnsureAllTablesSavedEventHandler"));


                    var result = messageBox.Show();

                    // If no title is marked, or the dialog returns anything other than Yes, No or
                    // Cancel, Output is not touched here.
                    if (result == DialogResult.Yes)
                    {
                        _event.Output.ShouldSaveTables = true;
                    }
                    else if (result == DialogResult.No)
                    {
                        _event.Output.ShouldSaveTables = false;
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        // On Cancel, three things happen: the loading window opened by the unload
                        // steps is closed, saving is turned off, and the orchestration is aborted.
                        eventBus.PublishEvent(new LoadingWindowCloseEvent(true));
                        _event.Output.ShouldSaveTables = false;
                        _event.OrchestrationAborter.Abort();
                    }
                }
            });
        }
    }
}

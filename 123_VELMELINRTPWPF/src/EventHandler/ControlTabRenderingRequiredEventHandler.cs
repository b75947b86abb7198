/*
 * Puts a rendered table control into a new AvalonDock document tab. The tab goes first in the
 * first pane, and its focus, sheet-context and closing events are wired to handlers here. Focus
 * changes update the active tab border and ask command buttons to re-evaluate CanExecute. Closing
 * a tab whose title ends in '*' prompts the user: Cancel keeps it open, Yes saves through an
 * orchestration and closes it afterwards, and any other answer closes it without saving. Each path
 * that lets the tab close publishes TabClosingEvent.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.Saving.EventBus.Orchestrations;
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Extensions;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using VELMELIN.RTP.WPF.Views;
using CommonServiceLocator;
using System.ComponentModel;
using System.Windows;
using DialogResult = System.Windows.Forms.DialogResult;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Layout;

namespace VELMELIN.RTP.WPF.EventHandler;

/// <summary>
/// Handler for ControlTabRenderingRequiredEvent.
/// </summary>
public class ControlTabRenderingRequiredEventHandler : EventHandlerBase, IEventHandler<ControlTabRenderingRequiredEvent>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ControlTabRenderingRequiredEventHandler"/> class.
    /// </summary>
    /// <param name="eventBus">Event bus.</param>
    public ControlTabRenderingRequiredEventHandler(IEventBus eventBus)
        : base(eventBus)
    {
    }

    /// <inheritdoc/>
    public void Handle(ControlTabRenderingRequiredEvent _event)
    {
        // Invoke is synchronous, so the tab exists and ControlManager.Tab is set before the
        // on-finish callbacks run below.
        Application.Current.Dispatcher.Invoke(() =>
        {
            var newTab = new ExtendedLayoutDocument(_event.TableManager, _event.ControlManager);
            newTab.Content = _event.control;
            newTab.Title = _event.ControlManager.TabName;
            var documentPaneGroup = ServiceLocator.Current.GetInstance<LayoutDocumentPaneGroup>();
            // The pane group's first child must be a LayoutDocumentPane; otherwise the as-cast
            // gives null and the insert below throws.
            var firstPane = documentPaneGroup.Children.First() as LayoutDocumentPane;
            // Index 0 places the new tab before every existing tab in that pane.
            firstPane!.InsertChildAt(0, newTab);
            _event.ControlManager.Tab = newTab;
            var dock = (Application.Current.MainWindow as MainWindow)!.dockingManager;
            newTab.IsActiveChanged += (s, _) => this.CurrentTableChanged(s, dock);
            newTab.IsSelectedChanged += (s, _) => this.CurrentTableChanged(s, dock);
            // A sheet context change is handled like a focus change on this tab, with newTab
            // passed as the sender.
            _event.TableManager.OnSheetContextChangedEvent += (s, e) => this.CurrentTableChanged(newTab, dock);
            newTab.Closing += this.NewTab_Closing;
            // Selecting the tab after the handlers are attached lets IsSelectedChanged run
            // CurrentTableChanged for it.
            newTab.IsSelected = true;
            dock.ColorTabs(_event.ControlManager.TabColor, newTab.Title);
        });
        _event.InvokeOnFinishEvent(this);
    }

    /// <summary>
    /// The border moves only when the tab became active, while the command button refresh is
    /// published on every change.
    /// </summary>
    private void CurrentTableChanged(object sender, DockingManager dockingManager)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            var tab = sender as ExtendedLayoutDocument;
            if (tab!.IsActive)
            {
                dockingManager.SetActiveTabBorder(tab.Title);
            }

            eventBus.PublishEvent(new UpdateCommandButtonsCanExecuteEvent());
        });
    }

    private void NewTab_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        var tab = sender as LayoutDocument;
        var tabName = tab!.Title;
        // A trailing '*' triggers the save prompt. The title without it is the key used to resolve
        // the managers, and Last throws on an empty title.
        if (tabName.Last() == '*')
        {
            tabName = tabName.Substring(0, tabName.Length - 1);
            var serviceLocatorHelper = new ServiceLocatorHelper();
            var result = new CustomMessageBox(serviceLocatorHelper.MessageProvider.GetMessageStructure("ControlTabRenderingRequiredEventHandler")).Show();
            if (result == DialogResult.Cancel)
            {
                e.Cancel = true;
                return;
            }
            else if (result == DialogResult.Yes)
            {
                // The close is cancelled for now. The save's finish callback closes the tab
                // through CloseTab once saving is done.
                e.Cancel = true;
                new SaveTableOrchestrationBuilder(this.eventBus, serviceLocatorHelper.GetInstance<ITableManager>(tabName), serviceLocatorHelper.GetInstance<IControlManager>(tabName), new List<OnFinishEventCallback>
                {
                    (t, c) =>
                    {
                        this.CloseTab(tab);
                    },
                })
                .Build()
                .Execute();
                return;
            }
            else
            {
                // Any answer other than Cancel or Yes lets the close go ahead without saving.
                eventBus.PublishEvent(new TabClosingEvent(tabName));
                return;
            }
        }

        eventBus.PublishEvent(new TabClosingEvent(tabName));
    }

    /// <summary>
    /// Publishes TabClosingEvent with the tab's current title, then closes the tab, both on the UI
    /// thread.
    /// </summary>
    private void CloseTab(LayoutDocument tab)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            eventBus.PublishEvent(new TabClosingEvent(tab.Title));
            tab.Close();
        });
    }
}

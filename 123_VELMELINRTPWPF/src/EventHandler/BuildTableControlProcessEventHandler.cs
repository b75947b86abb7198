/*
 * Builds the visual table control for a tab and hands off to the next stage through the event bus.
 * The sheets panel and the TableView with its view model are created on the UI dispatcher. Headers
 * and data grid are then generated, the initial warning is published, and the finished event
 * carries the completion callbacks onward.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Controls.Generators;
using VELMELIN.RTP.WPF.Controls.ViewModels;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Helpers;
using System.Windows;
using System.Windows.Controls;

namespace VELMELIN.RTP.WPF.EventHandler;

public class BuildTableControlProcessEventHandler: EventHandlerBase, IEventHandler<BuildTableControlProcessEvent>
{
    public BuildTableControlProcessEventHandler(IEventBus eventBus) : base(eventBus)
    {
    }

    public void Handle(BuildTableControlProcessEvent _event)
    {
        var sheetsBuilder = new SheetsPanelGenerator(_event.TableManager, _event.ControlManager);

        TableView tableControl = null;
        var tabName = _event.ControlManager.TabName;

        Application.Current.Dispatcher.Invoke(() =>
        {
            var sheetsPanel = sheetsBuilder.GenerateSheetsPanel();
            _event.ControlManager.SheetPanel = sheetsPanel;
            tableControl = new(tabName, new TableViewModel(eventBus, _event.TableManager, _event.ControlManager));
            // Row 0 spanning two columns places the sheets panel across the top of the table grid.
            Grid.SetRow(sheetsPanel, 0);
            Grid.SetColumnSpan(sheetsPanel, 2);
            tableControl.TableViewGrid.Children.Add(sheetsPanel);
        });
        // Invoke is synchronous, so tableControl is already assigned when it is stored on the
        // control manager.
        _event.ControlManager.TableView = tableControl;
        
        
        new TableBuildingCommon().GenerateTableHeadersAndDataGrid(eventBus, _event.TableManager, _event.ControlManager);

        eventBus.PublishEvent(new UpdateWarningMessageEvent(_event.ControlManager, _event.InitialWarning));

        eventBus.PublishEvent(new BuildTableControlFinishedEvent(_event.TableManager, _event.ControlManager, _event.OnFinishEventHandlers));
    }
}

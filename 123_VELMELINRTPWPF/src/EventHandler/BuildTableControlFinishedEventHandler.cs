/*
 * Runs after a table control has been built and publishes the follow-up events. When the sheet
 * context holds exactly one sheet that is a closed header with no children, a structure change
 * requiring view regeneration is published first; display and tab-rendering events are always
 * published afterwards.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.Validations.Controls.Models;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTK.ViewStructure;

namespace VELMELIN.RTP.WPF.EventHandler;

public class BuildTableControlFinishedEventHandler: EventHandlerBase, IEventHandler<BuildTableControlFinishedEvent>
{
    public BuildTableControlFinishedEventHandler(IEventBus eventBus) : base(eventBus)
    {
        
    }

    public void Handle(BuildTableControlFinishedEvent _event)
    {
        if (_event.TableManager.SheetContextHelper != null && _event.TableManager.SheetContextHelper.CurrentSheets.Count == 1)
        {
            var sheet = _event.TableManager.SheetContextHelper.CurrentSheets.Single();
            
            if (sheet != null && sheet is IClosedHeaderElement && !sheet.Children.Any())
            {
                // No completion callbacks are passed, so this event gets an empty list; the
                // caller's callbacks travel only with the rendering event.
                eventBus.PublishEvent(new TableStructureChangedEvent(true, _event.TableManager, _event.ControlManager));
            }
        }

        eventBus.PublishEvent(new DisplayCellEvent(_event.TableManager, _event.ControlManager));
        eventBus.PublishEvent(new ControlTabRenderingRequiredEvent(_event.ControlManager.TableView, _event.TableManager, _event.ControlManager, _event.OnFinishEventHandlers));
            
    }
}

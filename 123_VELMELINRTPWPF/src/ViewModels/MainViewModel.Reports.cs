/*
 * Both report commands ignore their parameter, are always executable, and publish a newly created
 * event on the view model's bus.
 */
using VELMELIN.RTK.WPF.Utilities;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
using VELMELIN.RTP.WPF.SharedEvents;

namespace VELMELIN.RTP.WPF.ViewModels
{
    public partial class MainViewModel
    {
        partial void CreateReportCommands()
        {
            OpenReportsCommand = new CommandHandler(parameter => _eventBus.PublishEvent(new OpenReportsSelectorEvent()), parameter => true);
            CreateReportCommand = new CommandHandler(parameter => _eventBus.PublishEvent(new CreateNewReportStartEvent()), parameter => true);
        }
    }
}
